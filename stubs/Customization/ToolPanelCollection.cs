// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The tool panels of a menu group (the halves of dashboard panels and their flyouts' panels).</summary>
    [Serializable]
    public class ToolPanelCollection : MenuGroupItemsCollection
    {
        public ToolPanelCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>The aliases of all tool panels.</summary>
        public StringCollection AllAliases
        {
            get { return MenuContainers.AllAliases(this); }
        }

        /// <summary>The tool panel with the alias, ignoring case; null if there is none.</summary>
        public ToolPanel FindToolPanelWithAlias(string alias)
        {
            return MenuContainers.FindWithAlias(this, alias) as ToolPanel;
        }

        /// <summary>
        /// Adds a copy of the tool panel with a free name and alias; a command of another file is
        /// first copied into this file.
        /// </summary>
        internal ToolPanel AddCopy(ToolPanel source)
        {
            ToolPanel copy = ElementCopier.Copy(source, OwnerElement);
            copy.Name = MakeNameFree(source.Name);
            for (int i = 0; i < copy.Aliases.Count; i++)
                copy.Aliases[i] = MenuContainers.FreeAlias(this, copy.Aliases[i]);
            MenuContainers.AdoptMacros(copy, source.CustomizationSection, OwnerElement?.CustomizationSection);
            Add(copy);
            return copy;
        }
    }
}
