/*
 * The "Menus" node: one child per pull-down menu of the file, that is per pop menu with a menu
 * alias and no shortcut alias (submenus and shortcut menus live in the same collection). Menus
 * dropped here are copied into the file and added to its workspaces.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for the PopMenuCollection's pull-down menus
    /// </summary>
    internal class MenusTVItem : CUIContainerTVItem
    {
        public PopMenuCollection PopMenus
        {
            get
            {
                return Tag as PopMenuCollection;
            }
        }

        /// <summary>
        /// Children load lazily; only a placeholder exists until the node is expanded.
        /// </summary>
        public MenusTVItem(PopMenuCollection popMenus, CustomizationSection custSection)
            : base(custSection, popMenus, TreeViewItemType.Menus, TreeViewItemIconType.Menus, "ID_INFO3540", true)
        {
            LazyLoad = true;
        }

        /// <summary>
        /// Returns at once when the tag is not a pop menu collection.
        /// </summary>
        internal override void initChildItems()
        {
            if (PopMenus == null)
                return;

            if (LazyLoad && PopMenus.Count > 0)
                createPlaceholderItem();
            else
            {
                foreach (PopMenu popMenu in PopMenus)
                {
                    if (popMenu != null && popMenu.PopAlias != null && popMenu.ShortcutAlias == null)
                    {
                        MenuTVItem menuTVItem = new MenuTVItem(popMenu, CUIFile);
                        Items.Add(menuTVItem);
                        menuTVItem.initChildItems();
                    }
                }
            }
        }

        #region handle drag/drop/cloning
        /// <summary>
        /// A dropped menu is copied into this file, before the insertion point or at the end when
        /// it is dropped on this node, and added to the workspaces. Shortcut menus belong to their
        /// own node and are not taken.
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            MenuTVItem menuTVItem = sourceItem as MenuTVItem;
            if (menuTVItem == null || menuTVItem is ShortcutMenuTVItem || menuTVItem.PopMenu == null)
                return null;

            PopMenu insertAfter = mouseOverTVItem != this ? CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as PopMenu : null;
            CustomizationElement target = CUIFile.MenuGroup.PopMenus.Clone(menuTVItem.PopMenu, insertAfter, ref cAction);
            addToWorkspaces(target);
            return target;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return reOrderingItems(PopMenus, draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0020", new RoutedEventHandler(commandNewMenu));
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), IsPasteAllowed() && IsEditEnable);
        }

        #region Customize workspace mode
        public void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            if (LazyLoad)
                loadSubTVItems();

            int checkedItems = 0;
            // Each menu updates its checkbox from the workspace, then the count sets this node's
            // state.
            foreach (MenuTVItem item in Items)
            {
                item.CheckBoxVisibility = Visibility.Visible;
                item.EnterCustomizeWorkspaceMode(workspace);
                if (true == item.CheckBoxChecked) checkedItems++;
            }
            changeParentCheckBoxState(this, checkedItems);
        }

        public void ExitCustomizeWorkspaceMode()
        {
            foreach (MenuTVItem item in Items)
            {
                item.CheckBoxVisibility = Visibility.Collapsed;
                item.ExitCustomizeWorkspaceMode();
            }
        }
        #endregion

        /// <summary>
        /// Menus may be dropped into the collection as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Child)
        };
    }
}
