/*
 * A command item of a menu or submenu, and the base of the menu separator node. It takes its label
 * from the item's name or, without one, from its command. Drops, clones and reordering are done on
 * the menu that holds the item.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for PopMenuItem instance
    /// </summary>
    class MenuItemTVItem : CUIItemTVItem
    {
        internal PopMenuItem PopMenuItem
        {
            get
            {
                return Tag as PopMenuItem;
            }
        }

        /// <summary>
        /// Lets the separator item pass its own fixed label.
        /// </summary>
        protected MenuItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType,
                                 TreeViewItemIconType iconType, string labelOrResourceId = null, bool isResourceId = false) :
            base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }

        public MenuItemTVItem(PopMenuItem popMenuItem, CustomizationSection custSection) :
            base(custSection, popMenuItem, TreeViewItemType.Menu, TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        /// <summary>
        /// A separator keeps its fixed label.
        /// </summary>
        internal override void UpdateLabel()
        {
            if (PopMenuItem != null && !PopMenuItem.IsSeparator)
                Header = Util.ReplaceNewLineWithSpace(PopMenuItem.Name ?? PopMenuItem.MenuMacroReference?.macro?.Name);
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Drops on an item insert into the menu that holds it.
            return MenuTVItem.commandListDrop(CUIFile, MenuTVItem.menuOf(Parent), Parent, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// create TreeView context menu items
        /// </summary>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewMenuItemSeparator));
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0021", new RoutedEventHandler(commandNewSubMenu));
            // Items take their name from the command, so rename is left out and no rename handler
            // is passed.
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandNewMenuItemSeparator(object sender, EventArgs e)
        {
            addMenuItemSeparator(Parent, this);
        }

        private void commandNewSubMenu(object sender, EventArgs e)
        {
            addSubMenu(Parent, this);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // use insert after instead of replace for menu items
            doPaste(sender, e, true);
        }

        /// <summary>
        /// remove the item from the menu that holds it
        /// </summary>
        protected override bool OnRemoveElement()
        {
            PopMenu popMenu = MenuTVItem.menuOf(Parent);
            if (popMenu != null && PopMenuItem != null && popMenu.PopMenuItems.Contains(PopMenuItem))
            {
                popMenu.PopMenuItems.Remove(PopMenuItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Menu items accept drops only as siblings, never as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(MenuItemTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(MenuItemSeparatorTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(SubMenuTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Brother)
        };
    }
}
