// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The toolbars of a menu group.</summary>
    [Serializable]
    public class ToolbarCollection : MenuGroupItemsCollection
    {
        public ToolbarCollection(MenuGroup owner) : base(owner)
        {
        }

        public new Toolbar this[int index]
        {
            get { return (Toolbar)List[index]; }
        }

        /// <summary>The aliases of all toolbars.</summary>
        public StringCollection AllAliases
        {
            get { return MenuContainers.AllAliases(this); }
        }

        /// <summary>The toolbar with the alias, ignoring case; null if there is none.</summary>
        public Toolbar FindToolbarWithAlias(string alias)
        {
            return MenuContainers.FindWithAlias(this, alias) as Toolbar;
        }

        /// <summary>
        /// Inserts a copy of the toolbar in front of insertBefore (at the end with none), resolving
        /// name and alias clashes as the action says (see MenuContainers.Clone). A menu becomes a
        /// toolbar of the same name whose buttons run the menu's commands, with its separators;
        /// its submenus are left out.
        /// </summary>
        public CustomizationElement Clone(CustomizationElement source, CustomizationElement insertBefore, ref ContainerCloneAction action)
        {
            PopMenu popMenu = source as PopMenu;
            if (popMenu != null)
                source = ToolbarOf(popMenu);
            return MenuContainers.Clone(this, source, insertBefore, ref action);
        }

        private Toolbar ToolbarOf(PopMenu popMenu)
        {
            Toolbar toolbar = new Toolbar(OwnerElement);
            toolbar.Name = popMenu.Name;
            toolbar.Aliases.Add(MenuContainers.FreeAlias(this, popMenu.Name));
            CustomizationSection from = popMenu.CustomizationSection;
            CustomizationSection to = OwnerElement?.CustomizationSection;
            foreach (object item in popMenu.PopMenuItems)
            {
                PopMenuItem menuItem = item as PopMenuItem;
                if (menuItem == null)
                    continue;
                if (menuItem.IsSeparator)
                    new ToolbarButton(toolbar, -1);
                else
                    new ToolbarButton(MenuContainers.AdoptMacro(menuItem.MacroID, from, to), menuItem.OwnName, toolbar, -1);
            }
            return toolbar;
        }
    }
}
