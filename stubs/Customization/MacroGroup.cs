// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A named group of commands of a menu group. The group named "User" holds the user's own
    /// commands; every other group holds the program's.
    /// </summary>
    [Serializable]
    public class MacroGroup : CustomizationElement
    {
        /// <summary>The name of the group that holds the user's own commands.</summary>
        internal const string UserGroupName = "User";

        private MenuMacroCollection mMenuMacros;

        /// <summary>Makes a group with the name and adds it to the menu group.</summary>
        public MacroGroup(MenuGroup menuGroup, string name) : base(menuGroup)
        {
            base.Name = name;
            menuGroup.MacroGroups.Add(this);
        }

        public new MenuGroup Parent
        {
            get { return base.Parent as MenuGroup; }
        }

        public MenuMacroCollection MenuMacros
        {
            get { return mMenuMacros ?? (mMenuMacros = new MenuMacroCollection(this)); }
        }

        /// <summary>Whether the group holds the program's commands rather than the user's.</summary>
        public bool IsClassZ()
        {
            return !string.Equals(Name, UserGroupName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
