/*
 * Shows a section's toolbar collection: one child per toolbar, except those whose ElementID starts
 * with a fixed prefix. Toolbars, flyouts and menus can be dropped into it, and it switches all its
 * toolbar children into and out of workspace customization mode. Dropped items become toolbars in
 * this section's menu group. A single toolbar entry is wrapped in a new toolbar, while flyouts,
 * toolbars and menus are cloned into the collection, and the new toolbar is added to workspaces.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for ToolbarsCollection instance
    /// </summary>
    class ToolbarsTVItem : CUIContainerTVItem
    {
        public ToolbarCollection Toolbars
        {
            get
            {
                return Tag as ToolbarCollection;
            }
        }

        /// <summary>
        /// The label is passed as a resource id, and children are deferred through LazyLoad.
        /// </summary>
        public ToolbarsTVItem(ToolbarCollection toolbars, CustomizationSection custSection) :
            base(custSection, toolbars, TreeViewItemType.ToolBars, TreeViewItemIconType.ToolBars, "ID_INFO3729", true)
        {
            LazyLoad = true;
        }


        internal override void initChildItems()
        {
            if (Toolbars == null) return;

            // With LazyLoad set and at least one toolbar, only a placeholder is created.
            if (LazyLoad && Toolbars.Count > 0)
                createPlaceholderItem();
            else
            {
                //toolbars whose ID starts with "ID_QAT" are not shown in tree
                string ID_BackgroundView = "ID_QAT";
                foreach (Toolbar toolBar in Toolbars)
                {
                    ToolbarTVItem toolbarTVItem = new ToolbarTVItem(toolBar, CUIFile);
                    // CompareOrdinal compares the prefix's length of characters exactly and
                    // case-sensitively, so only IDs that begin with that prefix are skipped. A
                    // tree item is still constructed for skipped toolbars but never added.
                    if (String.CompareOrdinal(toolBar.ElementID, 0, ID_BackgroundView, 0, ID_BackgroundView.Length) != 0)
                    {
                        this.Items.Add(toolbarTVItem);
                        // With LazyLoad set by the ToolbarTVItem constructor, this gives a
                        // placeholder when the toolbar has items.
                        toolbarTVItem.initChildItems();
                    }
                }
            }
        }

        #region handle command drag/drop/cloning
        /// <summary>
        /// clone sourceItem into current item
        /// return cloned object
        /// </summary>
        /// <param name="sourceItem"></param>
        /// <param name="mouseOverTVItem"></param>
        /// <param name="overMode"></param>
        /// <param name="mAction"></param>
        /// <param name="cAction"></param>
        /// <returns></returns>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            ToolbarFlyoutTVItem flyTVItem = sourceItem as ToolbarFlyoutTVItem;
            ToolbarControlTVItem ctrlTVItem = sourceItem as ToolbarControlTVItem;
            ToolbarItemTVItem itemTVItem = sourceItem as ToolbarItemTVItem;
            ToolbarItemSeparatorTVItem itemSeparatorTVItem = sourceItem as ToolbarItemSeparatorTVItem;
            ToolbarTVItem tbTVItem = sourceItem as ToolbarTVItem;
            MenuTVItem menuTVItem = sourceItem as MenuTVItem;

            CustomizationSection sourceCUIFile = sourceItem.CUIFile;
            CustomizationElement target = null;
            // A drop onto this container itself gives no insertion point; otherwise the target's
            // tag is used only if it is a Toolbar.
            Toolbar insertAfter = mouseOverTVItem != this ? CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as Toolbar : null;
            if (flyTVItem != null)
            {
                // A flyout is dropped as a copy of the toolbar it references, not of the flyout.
                target = CUIFile.MenuGroup.Toolbars.Clone(flyTVItem.Toolbar, insertAfter, ref cAction);
                addToWorkspaces(target);
            }
            else if (ctrlTVItem != null || itemTVItem != null || itemSeparatorTVItem != null)
            {   // create Toolbar containing clicked item
                // A single button, separator or control becomes the entry of a new toolbar in this
                // menu group. The toolbar is added to workspaces before the entry is created with
                // index -1.
                Toolbar newTbar = new Toolbar(CUIFile.MenuGroup);
                addToWorkspaces(newTbar);
                if (ctrlTVItem != null)
                    target = new ToolbarControl(ctrlTVItem.Tag as ToolbarControl, newTbar, -1);
                else
                {
                    // ToolbarItemSeparatorTVItem derives from ToolbarItemTVItem, so itemTVItem is
                    // already set for separators and the second test is reached only if it is not.
                    ToolbarButton tbButton = itemTVItem != null ? itemTVItem.Tag as ToolbarButton :
                                                 itemSeparatorTVItem != null ? itemSeparatorTVItem.Tag as ToolbarButton : null;
                    target = new ToolbarButton(tbButton, newTbar, -1);
                }
            }
            else if (tbTVItem != null)
            {   // clone
                // Toolbars and menus are cloned into this section's collection after insertAfter,
                // with cAction passed by ref.
                target = CUIFile.MenuGroup.Toolbars.Clone(tbTVItem.Tag as Toolbar, insertAfter, ref cAction);
                addToWorkspaces(target);
            }
            else if (menuTVItem != null)
            {   // clone
                PopMenu popMenu = menuTVItem.Tag as PopMenu;
                if (popMenu != null)
                {
                    target = CUIFile.MenuGroup.Toolbars.Clone(popMenu, insertAfter, ref cAction);
                    addToWorkspaces(target);
                }
            }
            return target;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return reOrderingItems(this.Toolbars, draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        /// <summary>
        /// create TreeView context menu items
        /// </summary>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0017", new RoutedEventHandler(commandNewToolbar));
            // The paste entry is enabled only when pasting is allowed and editing is enabled.
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), IsPasteAllowed() && IsEditEnable);
        }


        #region Hidden buttons in WS customization mode
        public void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            // Deferred children are loaded first, so every toolbar takes part in the mode.
            if (LazyLoad)
                loadSubTVItems();

            int checkedItems = 0;
            // Each toolbar shows its check box, enters the mode, and is counted if checked; the
            // count then goes to changeParentCheckBoxState for this container.
            foreach (ToolbarTVItem item in this.Items)
            {
                item.CheckBoxVisibility = Visibility.Visible;
                item.EnterCustomizeWorkspaceMode(workspace);
                if (true == item.CheckBoxChecked) checkedItems++;
            }
            changeParentCheckBoxState(this, checkedItems);

        }

        public void ExitCustomizeWorkspaceMode()
        {
            // Hides each check box and gives each toolbar back its parked children.
            foreach (ToolbarTVItem item in this.Items)
            {
                item.CheckBoxVisibility = Visibility.Collapsed;
                item.ExitCustomizeWorkspaceMode();
            }
        }
        #endregion

        /// <summary>
        /// Only toolbars, flyouts and menus are listed as allowed child drops.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(ToolbarFlyoutTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Child)
        };
    }
}
