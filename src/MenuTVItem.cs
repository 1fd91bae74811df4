/*
 * A pull-down menu node, and the base of the shortcut menu node. Its children are the menu's
 * items: commands, separators and submenus. The static helpers build those children and carry out
 * drops and clones for every node that holds menu items (this node and SubMenuTVItem). In
 * workspace customizing mode the node hides its items and shows whether the workspace holds it.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeView item for PopMenu element
    /// </summary>
    public class MenuTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Children set aside while a workspace is customized.
        /// </summary>
        private ArrayList mHiddenItems = new ArrayList();

        #region Properties
        internal PopMenu PopMenu
        {
            get
            {
                return Tag as PopMenu;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Children load lazily; only a placeholder exists until the node is expanded.
        /// </summary>
        public MenuTVItem(PopMenu popMenu, CustomizationSection custSection)
            : this(custSection, popMenu, TreeViewItemType.Menu, TreeViewItemIconType.MenuOrSubMenu, null, false)
        {
            UpdateLabel();
        }

        /// <summary>
        /// Lets the shortcut menu node pass its own item type and icon.
        /// </summary>
        protected MenuTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType,
                             TreeViewItemIconType iconType, string labelOrResourceId = null, bool isResourceId = false)
            : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
            LazyLoad = true;
        }
        #endregion

        #region Children
        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(PopMenu?.Name);
        }

        internal override void initChildItems()
        {
            // With items pending, only a placeholder is made so the expander shows without
            // building the subtree.
            if (LazyLoad && PopMenu?.PopMenuItems?.Count > 0)
                createPlaceholderItem();
            else
                populateMenuItems(PopMenu, CUIFile, this, false);
        }

        /// <summary>
        /// Builds parent's children from the menu's items: a command, a separator or a submenu
        /// each. With reuseItem the existing children are cleared and those whose tag is still in
        /// the menu are put back in the new order, so expansion and selection survive.
        /// </summary>
        internal static void populateMenuItems(PopMenu popMenu, CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if (popMenu == null || parent == null)
                return;

            Hashtable childTable = null;
            if (reuseItem)
            {
                childTable = new Hashtable();
                foreach (CUITVItem item in parent.Items)
                {
                    if (item?.Tag != null && !childTable.ContainsKey(item.Tag))
                        childTable.Add(item.Tag, item);
                }
                parent.Items.Clear();
            }

            foreach (PopMenuItemBase menuItem in popMenu.PopMenuItems)
            {
                if (childTable != null && childTable.ContainsKey(menuItem))
                {
                    parent.Items.Add(childTable[menuItem]);
                    continue;
                }

                PopMenuItem popMenuItem = menuItem as PopMenuItem;
                PopMenuRef popMenuRef = menuItem as PopMenuRef;
                if (popMenuItem != null)
                {
                    parent.Items.Add(popMenuItem.IsSeparator ? new MenuItemSeparatorTVItem(popMenuItem, custSection) : new MenuItemTVItem(popMenuItem, custSection));
                }
                else if (popMenuRef != null)
                {
                    SubMenuTVItem subMenuTVItem = new SubMenuTVItem(popMenuRef, custSection);
                    parent.Items.Add(subMenuTVItem);
                    // A submenu that refers to a menu already open above it would expand forever,
                    // so its children are not built.
                    if (!isOnPath(custSection.getPopMenu(popMenuRef.MenuReference), parent))
                        subMenuTVItem.initChildItems();
                    else
                        subMenuTVItem.UpdateLabel();
                }
            }
        }

        /// <summary>
        /// Whether the menu is shown by the node or one of its ancestors.
        /// </summary>
        private static bool isOnPath(PopMenu popMenu, CUITVItem item)
        {
            for (; popMenu != null && item != null; item = item.Parent)
            {
                if (menuOf(item) == popMenu)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The menu whose items a menu or submenu node shows; null for other nodes.
        /// </summary>
        internal static PopMenu menuOf(CUITVItem item)
        {
            if (item is MenuTVItem)
                return (item as MenuTVItem).PopMenu;
            if (item is SubMenuTVItem)
                return (item as SubMenuTVItem).PopMenu;
            return null;
        }
        #endregion

        #region handle command drag/drop/cloning
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Only a drop onto the middle of the node adds to this menu, after its last item.
            if (overMode != MultiSelectTreeView.TVItemOverMode.Middle)
                return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);

            return commandListDrop(CUIFile, PopMenu, this, commandListItem, CUITVItem.getLastItem(this), overMode, macroCloneAction);
        }

        /// <summary>
        /// Adds the dropped command to popMenu: above the item under the mouse for Top, below it
        /// otherwise, and at the top with no item. Only macros are taken; the macro is copied into
        /// this section first. Returns the new node, or null.
        /// </summary>
        internal static CUITVItem commandListDrop(CustomizationSection custSection, PopMenu popMenu, CUITVItem parentItem,
            CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction)
        {
            if (popMenu == null || parentItem == null || commandListItem == null || !commandListItem.IsMenuMacro)
                return null;

            parentItem.loadSubTVItems();
            object insertionTag = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            if (insertionTag == null && mouseOverTVItem == null)
                insertionTag = CUITVItem.getFirstItemTag(parentItem);

            MenuMacro menuMacro = cloneMenuMacro(custSection, commandListItem.MenuMacro);
            if (menuMacro == null)
                return null;

            // IndexOf gives -1 when there is no insertion item, and the new item is appended.
            int index = popMenu.PopMenuItems.IndexOf(insertionTag as PopMenuItemBase);
            PopMenuItem popMenuItem = new PopMenuItem(menuMacro.ElementID, null, popMenu, index);
            populateMenuItems(popMenu, custSection, parentItem, true);
            return parentItem.TreeView?.FindTreeViewItemByTag(popMenuItem, parentItem.Items);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return menuClone(this, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        /// <summary>
        /// Puts a copy of the dragged node into the menu of parentItem, where the mouse points or
        /// at the end: a command or separator becomes a new item (a command from another file
        /// takes a copy of its macro), and a menu or submenu becomes a submenu that is a copy of
        /// it. Returns the new element, or null.
        /// </summary>
        internal static object menuClone(CUITVItem parentItem, CUITVItem sourceItem, CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            PopMenu popMenu = menuOf(parentItem);
            if (popMenu == null || sourceItem == null)
                return null;

            CustomizationSection custSection = parentItem.CUIFile;
            object insertionTag = mouseOverTVItem == parentItem ? null :
                CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            int index = popMenu.PopMenuItems.IndexOf(insertionTag as PopMenuItemBase);

            MenuItemTVItem itemTVItem = sourceItem as MenuItemTVItem;
            if (itemTVItem != null)
            {
                PopMenuItem sourceMenuItem = itemTVItem.PopMenuItem;
                if (sourceMenuItem == null)
                    return null;
                if (sourceMenuItem.IsSeparator)
                    return new PopMenuItem(popMenu, index);

                MenuMacro menuMacro = sourceMenuItem.MenuMacroReference;
                if (sourceItem.CUIFile != custSection)
                    menuMacro = cloneMenuMacro(custSection, menuMacro);
                if (menuMacro == null)
                    return null;
                // A name that only repeats the command's name is not copied, so the copy follows
                // its command.
                string name = sourceMenuItem.Name == sourceMenuItem.MenuMacroReference?.macro?.Name ? null : sourceMenuItem.Name;
                return new PopMenuItem(menuMacro.ElementID, name, popMenu, index);
            }

            PopMenu sourceMenu = menuOf(sourceItem);
            if (sourceMenu != null)
            {
                PopMenu subMenu = custSection.MenuGroup.PopMenus.Clone(sourceMenu, null, ref cAction) as PopMenu;
                if (subMenu == null)
                    return null;
                // The copy of a pull-down or shortcut menu drops its aliases, so it shows only as
                // this submenu.
                subMenu.PopAlias = null;
                subMenu.ShortcutAlias = null;
                return new PopMenuRef(subMenu, popMenu, index);
            }
            return null;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Only drops over this menu's own items reorder them; a menu dropped beside this menu
            // reorders the menus, which the parent collection handles.
            if (!Items.Contains(mouseOverTVItem))
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);

            return reOrderingItems(PopMenu.PopMenuItems, draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        #region Context menu and editing
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewMenuItemSeparator));
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0020", new RoutedEventHandler(commandNewMenu));
            addEditContextMenuItem(cm, "ID_MENU0021", new RoutedEventHandler(commandNewSubMenu));
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        /// <summary>
        /// The new separator goes after the menu's last item.
        /// </summary>
        protected void commandNewMenuItemSeparator(object sender, EventArgs e)
        {
            addMenuItemSeparator(this, LastItem);
        }

        private void commandNewSubMenu(object sender, EventArgs e)
        {
            addSubMenu(this, LastItem);
        }

        protected override string getName()
        {
            return PopMenu?.Name;
        }

        /// <summary>
        /// Names are compared without regard to case among the pull-down menus of the parent
        /// collection.
        /// </summary>
        protected override bool brotherExist(string name)
        {
            PopMenuCollection popMenus = Parent?.Tag as PopMenuCollection;
            if (popMenus == null)
                return false;
            foreach (PopMenu popMenu in popMenus)
            {
                if (popMenu != PopMenu && popMenu.PopAlias != null && popMenu.ShortcutAlias == null
                    && string.Compare(popMenu.Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }

        protected override void setNewName(string name)
        {
            if (PopMenu != null)
                PopMenu.Name = name;
        }

        /// <summary>
        /// Workspace references go first so that no workspace still lists a removed menu.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            PopMenuCollection popMenus = Parent?.Tag as PopMenuCollection;
            if (popMenus != null && PopMenu != null && popMenus.Contains(PopMenu))
            {
                removeFromWorkspaces(PopMenu);
                popMenus.Remove(PopMenu);
                return true;
            }
            return false;
        }
        #endregion

        #region Customize workspace mode
        /// <summary>
        /// Child nodes are set aside and the checkbox shows whether the workspace shows this menu;
        /// only entries from this file's menu group count.
        /// </summary>
        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            mHiddenItems.AddRange(Items);
            Items.Clear();
            CheckBoxChecked = false;
            foreach (WorkspacePopMenu wp in ws.WorkspacePopMenus)
            {
                if (wp.MenuGroup == CUIFile.MenuGroupName && wp.PopMenuID == PopMenu?.ElementID && wp.Display != 0)
                {
                    CheckBoxChecked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Puts the set-aside children back in their original order.
        /// </summary>
        public void ExitCustomizeWorkspaceMode()
        {
            foreach (CUITVItem item in mHiddenItems)
            {
                Items.Add(item);
            }
            mHiddenItems.Clear();
        }
        #endregion

        /// <summary>
        /// Items and submenus go into the menu; a menu dropped beside it is moved or copied among
        /// the menus, and dropped into it becomes a submenu.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(MenuItemTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(MenuItemSeparatorTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(SubMenuTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.BrotherAndChild)
        };
    }
}
