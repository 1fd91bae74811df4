/*
 * Shows one PopMenu from the menu group as a shortcut-menu node in the customization tree. The
 * constructor passes the menu to the base item and then sets the header. DropPermissionInfos
 * allows menu items, separators, menus and sub menus to be dropped inside this node, and other
 * shortcut menus beside it. The context menu adds the item-creation commands, and brotherExist
 * checks sibling shortcut menus for name clashes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.AutoCAD.CUIFramework;
using ZwDataTypes;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeView item for PopMenu element
    /// </summary>
    public class ShortcutMenuTVItem : MenuTVItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="popMenu"></param>
        /// <param name="custSection"></param>
        public ShortcutMenuTVItem(
            PopMenu                 popMenu,
            CustomizationSection    custSection
        ) : 
            base(custSection, popMenu, TreeViewItemType.ShortcutMenu, TreeViewItemIconType.ShortcutMenu, null, false)
        {
            // Runs after the base constructor has stored the PopMenu, so the header is set as soon
            // as the item is built.
            UpdateLabel();
        }

        /// <summary>
        /// The list of possible drop handlers
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo(typeof(MenuItemTVItem),          AllowedDropLocation.Child),
          new DropPermissionInfo(typeof(MenuItemSeparatorTVItem), AllowedDropLocation.Child),
          new DropPermissionInfo(typeof(MenuTVItem),              AllowedDropLocation.Child),
          new DropPermissionInfo(typeof(ShortcutMenuTVItem),      AllowedDropLocation.Brother),
          new DropPermissionInfo(typeof(SubMenuTVItem),           AllowedDropLocation.Child)
      };

        /// <summary>
        /// Add defines for this container
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewMenuItemSeparator));
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0020", new RoutedEventHandler(commandNewMenu));
            addEditContextMenuItem(cm, "ID_MENU0021", new RoutedEventHandler(commandNewSubMenu));

            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);

        }

        private void commandNewSubMenu(object sender, System.EventArgs e)
        {
            // This item is the parent, and LastItem is passed as the reference position for the
            // new sub menu.
            addSubMenu(this, LastItem);
        }

        protected override bool brotherExist(string name)
        {
            // The parent must wrap a PopMenuCollection, as ShortcutMenusTVItem does, for the
            // sibling scan to work.
            PopMenuCollection tParentMenus = Parent.Tag as PopMenuCollection;
            
            foreach (PopMenu popMenu in tParentMenus)
            {
                // Names are compared case-insensitively with the invariant culture, so "Edit" and
                // "EDIT" clash. Only menus with a ShortcutAlias count, matching the menus that
                // ShortcutMenusTVItem shows.
                if (string.Compare(popMenu.Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0 && popMenu.ShortcutAlias != null)
                {
                    return true;
                }
            }
            // Reached when no shortcut-alias menu has the name, including when the collection is
            // empty.
            return false;
        }
    }
}
