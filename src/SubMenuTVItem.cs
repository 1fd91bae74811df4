/*
 * Shows one submenu of a pull-down menu as a tree node and maps tree edits onto the menu data. The
 * node's Tag is a PopMenuRef, and each access resolves it to the referenced PopMenu through
 * CUIFile.getPopMenu, so the node keeps no menu object of its own. Child nodes are filled by the
 * shared MenuTVItem.populateMenuItems. Drops and reorders either act on this submenu's
 * PopMenuItems or are handed to the parent, depending on where the pointer is. Removing the node
 * detaches both the referenced menu and the reference held in the parent menu.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class SubMenuTVItem : CUIContainerTVItem
    {
        #region Properties
        /// <summary>
        /// Resolved again on every read from the PopMenuRef in Tag, so a changed reference is seen
        /// at once without rebuilding the node.
        /// </summary>
        internal PopMenu PopMenu
        {
            get
            {
                PopMenuRef popRef = Tag as PopMenuRef;
                return CUIFile.getPopMenu(popRef.MenuReference);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The node starts with no header text; initChildItems sets the label once it finds the
        /// referenced menu.
        /// </summary>
        public SubMenuTVItem(PopMenuRef popRef, CustomizationSection custSection)
            : base(custSection, popRef, TreeViewItemType.Menu, TreeViewItemIconType.MenuOrSubMenu, default(string), false)
        {
        }

        internal override void initChildItems()
        {
            PopMenuRef popRef = Tag as PopMenuRef;
            PopMenu popMenu = CUIFile.getPopMenu(popRef.MenuReference);
            // If the reference names no menu, the node gets neither a label nor children.
            if (popMenu != null)
            {
                UpdateLabel();
                // The shared MenuTVItem helper fills this node's Items from the resolved menu's
                // contents, with this node as their parent.
                MenuTVItem.populateMenuItems(popMenu, CUIFile, this, false);
            }
        }

        internal override void UpdateLabel()
        {
            PopMenu popMenu = PopMenu;
            // Line breaks in the display name become spaces, so the tree header stays on one line.
            Header = Util.ReplaceNewLineWithSpace(popMenu.DisplayName);
        }
        #endregion

        #region implementation

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Drops above or below the submenu go beside it, in its menu. Only a drop onto the
            // middle of the node adds to this menu, and the new item goes after the last child.
            if (overMode != MultiSelectTreeView.TVItemOverMode.Middle)
                return MenuTVItem.commandListDrop(CUIFile, MenuTVItem.menuOf(Parent), Parent, commandListItem, mouseOverTVItem, overMode, macroCloneAction);

            return MenuTVItem.commandListDrop(CUIFile, PopMenu, this, commandListItem, CUITVItem.getLastItem(this), overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return MenuTVItem.menuClone(this, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            // A hovered node that is not a direct child means the target lies outside this
            // submenu, so the parent container does the reordering.
            if (!Items.Contains(mouseOverTVItem))
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);

            // Otherwise the dragged elements are reordered inside the referenced menu's
            // PopMenuItems, not inside the reference.
            return reOrderingItems(PopMenu.PopMenuItems, draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewMenuItemSeparator));
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0021", new RoutedEventHandler(commandNewSubMenu));
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected void commandNewMenuItemSeparator(object sender, EventArgs e)
        {
            // New entries go after the last child node, so they land at the bottom of this
            // submenu.
            addMenuItemSeparator(this, LastItem);
        }

        private void commandNewSubMenu(object sender, EventArgs e)
        {
            addSubMenu(this, LastItem);
        }

        protected override string getName()
        {
            // The null-conditional makes a dangling reference give a null name instead of an
            // exception.
            return PopMenu?.Name;
        }

        protected override void setNewName(String name)
        {
            // The rename is applied to the referenced PopMenu, not to the PopMenuRef held in Tag.
            PopMenu popMenu = PopMenu;
            if (popMenu != null)
                popMenu.Name = name;
        }

        protected override bool OnRemoveElement()
        {
            // The parent node's Tag may hold a PopMenu directly or a PopMenuRef; in the second
            // case the parent menu is resolved through CUIFile, the same way this node's own menu
            // is resolved below.
            PopMenu parentMenu = Parent.Tag as PopMenu;
            PopMenuRef parentRef = Parent.Tag as PopMenuRef;
            if (parentRef != null)
                parentMenu = CUIFile.getPopMenu(parentRef.MenuReference);

            PopMenu popMenu = Tag as PopMenu;
            PopMenuRef popRef = Tag as PopMenuRef;
            if (popRef != null)
                popMenu = CUIFile.getPopMenu(popRef.MenuReference);

            // The referenced menu is taken out of its owner's PopMenus list first, independently
            // of the check that follows.
            if (popMenu != null && popMenu.Parent.PopMenus.Contains(popMenu))
                popMenu.Parent.PopMenus.Remove(popMenu);

            // The PopMenuRef in Tag, cast to PopMenuItemBase, is then removed from the parent
            // menu's items; only this removal decides whether true is returned.
            if (parentMenu != null && parentMenu.PopMenuItems.Contains(Tag as PopMenuItemBase))
            {
                parentMenu.PopMenuItems.Remove(Tag as PopMenuItemBase);
                return true;
            }
            return false;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Items, separators and submenus may land beside or inside this node; a whole menu may
        /// only land inside it.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(MenuItemTVItem), AllowedDropLocation.BrotherAndChild),
            new DropPermissionInfo(typeof(MenuItemSeparatorTVItem), AllowedDropLocation.BrotherAndChild),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(SubMenuTVItem), AllowedDropLocation.BrotherAndChild),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}
