// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A menu of a menu group: a pull-down menu (with a PopAlias such as "POP1"), a shortcut menu
    /// (with a ShortcutAlias) or a submenu (with neither, reached through a PopMenuRef). Both
    /// aliases are also among its Aliases.
    /// </summary>
    [Serializable]
    public class PopMenu : CustomizationElement, ICustomizationContainer, IAliasContainer
    {
        private PopMenuItemCollection mPopMenuItems;
        private AliasCollection mAliases;
        private string mPopAlias;
        private string mShortcutAlias;

        /// <summary>Makes an empty submenu with a free name ("Menu1"...) and adds it to the group's menus.</summary>
        public PopMenu(MenuGroup menuGroup) : base(menuGroup)
        {
            PopMenuCollection popMenus = menuGroup.PopMenus;
            base.Name = MenuContainers.FreeName("Menu", popMenus.IsNameFree);
            popMenus.Add(this);
        }

        public new MenuGroup Parent
        {
            get { return base.Parent as MenuGroup; }
        }

        /// <summary>The name as the menu shows it.</summary>
        public string DisplayName
        {
            get { return Name; }
        }

        public PopMenuItemCollection PopMenuItems
        {
            get { return mPopMenuItems ?? (mPopMenuItems = new PopMenuItemCollection(this)); }
        }

        public CustomizationCollection ContainerCollection
        {
            get { return PopMenuItems; }
        }

        public StringCollection Aliases
        {
            get { return mAliases ?? (mAliases = new AliasCollection()); }
            set
            {
                mAliases = MenuContainers.CopyAliases(value);
                SetIsModified();
            }
        }

        /// <summary>The alias that makes the menu a pull-down menu; null for none.</summary>
        public string PopAlias
        {
            get { return mPopAlias; }
            set
            {
                MenuContainers.RenameAlias(Aliases, mPopAlias, value);
                mPopAlias = value;
                SetIsModified();
            }
        }

        /// <summary>The alias that makes the menu a shortcut menu; null for none.</summary>
        public string ShortcutAlias
        {
            get { return mShortcutAlias; }
            set
            {
                MenuContainers.RenameAlias(Aliases, mShortcutAlias, value);
                mShortcutAlias = value;
                SetIsModified();
            }
        }

        void IAliasContainer.RenameAlias(string oldAlias, string newAlias)
        {
            MenuContainers.RenameAlias(Aliases, oldAlias, newAlias);
            if (string.Equals(mPopAlias, oldAlias, StringComparison.OrdinalIgnoreCase))
                mPopAlias = newAlias;
            if (string.Equals(mShortcutAlias, oldAlias, StringComparison.OrdinalIgnoreCase))
                mShortcutAlias = newAlias;
        }
    }
}
