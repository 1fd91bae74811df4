// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The menus of a menu group: pull-down menus, shortcut menus and submenus.</summary>
    [Serializable]
    public class PopMenuCollection : MenuGroupItemsCollection
    {
        public PopMenuCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>The aliases of all menus.</summary>
        public StringCollection AllAliases
        {
            get { return MenuContainers.AllAliases(this); }
        }

        /// <summary>
        /// Inserts a copy of the menu in front of insertBefore (at the end with none), resolving
        /// name and alias clashes as the action says (see MenuContainers.Clone).
        /// </summary>
        public CustomizationElement Clone(PopMenu source, object insertBefore, ref ContainerCloneAction action)
        {
            return MenuContainers.Clone(this, source, insertBefore, ref action);
        }
    }
}
