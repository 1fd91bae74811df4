/*
 * Shows one quick access toolbar as a tree node whose children are built from the toolbar's
 * RibbonItems, either a separator node or a node from RibbonItemContainerTVItem.Create. The
 * toolbar's Modified event rebuilds those children and keeps existing nodes whose Tag is still
 * present. Drops from the tree or the command list are refused for read-only files, toolbar
 * controls and ribbon controls that fail RibbonControlAllowedInToolbar. An accepted command list
 * item is inserted into RibbonItems, the toolbar's modified event is fired, and the node for the
 * new item is then looked up by tag. In customize workspace mode the children are moved into
 * HiddenButtons and a checkbox shows whether the workspace uses this toolbar; leaving the mode
 * puts them back.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Internal.Windows;
using EvnoTec.ZaldeLix.Interop;
using EvnoTec.ZaldeLix.Interop.Common;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class QATToolbarTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Holds the child nodes while customize workspace mode is active; Enter fills it and Exit
        /// empties it.
        /// </summary>
        private ArrayList HiddenButtons { get;set;} = new ArrayList();

        /// <summary>
        /// Returns null when Tag is not a QuickAccessToolbar, and most members here check for that.
        /// </summary>
        internal QuickAccessToolbar QATToolbar
        {
            get
            {
                return Tag as QuickAccessToolbar;
            }
        }

        /// <summary>
        /// Ribbon item node types are accepted as children, and other toolbar nodes only as
        /// siblings.
        /// </summary>
        public static new DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Child),                
            new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(QATToolbarTVItem), AllowedDropLocation.Brother),
        };
        public QATToolbarTVItem(QuickAccessToolbar toolbar, CustomizationSection custSection)
            : base(custSection, toolbar, TreeViewItemType.ToolBar, TreeViewItemIconType.QuickAccessToolbar, toolbar.Name, false)
        {
            // Children are built only on first expand, and the Modified subscription keeps them in
            // step with later edits to the toolbar.
            LazyLoad = true;
            ((VersionableElement)QATToolbar).Modified += new EventHandler(ToolbarModified);
        }

        internal override void UpdateLabel()
        {
            // A toolbar name that spans several lines is shown on one line in the tree.
            Header = Util.ReplaceNewLineWithSpace(QATToolbar?.Name);
        }

        private void ToolbarModified(object sender, EventArgs e)
        {
            if (QATToolbar == null || QATToolbar.RibbonItems == null)
                return;
            // If the node is still lazy and the toolbar has items, the first real load happens
            // here. Otherwise the existing children are rebuilt in place and reused where their
            // Tag is still present.
            if (LazyLoad && QATToolbar.RibbonItems.Count > 0)
                loadSubTVItems();
            else
                populateToolbarItems(QATToolbar, CUIFile, this, true);
        }

        /// <summary>
        /// Rebuilds the direct children only and does not call initChildItems on the nodes it adds.
        /// An empty toolbar leaves the parent with no children when reuseItem is true.
        /// </summary>
        internal static void populateToolbarItems(QuickAccessToolbar tb, CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if (tb == null)
            {
                return;
            }

            // Maps each element to its old node so that items still on the toolbar keep their
            // node. When two nodes share a Tag, only the first is kept.
            Hashtable oldItems = null;
            if (reuseItem)
            {
                oldItems = new Hashtable();
                foreach (CUITVItem item in parent.Items)
                {
                    if (!oldItems.ContainsKey(item.Tag))
                    {
                        oldItems.Add(item.Tag, item);
                    }
                }
                // Old nodes are cleared here and come back only if their element is still in
                // RibbonItems, in the toolbar's order.
                parent.Items.Clear();
            }

            foreach (object o in tb.RibbonItems)
            {
                RibbonItem ri = o as RibbonItem;
                CUITVItem item = null;
                // A reused node can be found even for an element that is not a RibbonItem, while a
                // new node is only made for a RibbonItem.
                if (reuseItem && oldItems != null && oldItems.Contains(o))
                {
                    item = oldItems[o] as CUITVItem;
                }
                if (item == null)
                {
                    if (ri == null)
                    {
                        continue;
                    }
                    if (ri is RibbonSeparator)
                    {
                        item = new RibbonItemSeparatorTVItem((RibbonSeparator)ri, custSection);
                    }
                    else
                    {
                        // Create may return null, and that element is then left out of the tree.
                        item = RibbonItemContainerTVItem.Create(custSection, ri);
                    }
                }
                if (item != null)
                {
                    parent.Items.Add(item);
                }
            }
        }

        internal override void initChildItems()
        {
            // The first load builds whole subtrees without reuse, since no children exist yet.
            populateQATToolbarItems(QATToolbar, CUIFile, this, false);
        }

        /// <summary>
        /// Works like populateToolbarItems, but each added node, reused or new, also has
        /// initChildItems called on it, so its own children are built as well.
        /// </summary>
        internal static void populateQATToolbarItems(QuickAccessToolbar quickAccessToolbar, CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if (quickAccessToolbar == null)
            {
                return;
            }

            Hashtable oldItems = null;
            if (reuseItem)
            {
                oldItems = new Hashtable();
                foreach (CUITVItem item in parent.Items)
                {
                    if (!oldItems.ContainsKey(item.Tag))
                    {
                        oldItems.Add(item.Tag, item);
                    }
                }
                parent.Items.Clear();
            }

            foreach (object o in quickAccessToolbar.RibbonItems)
            {
                RibbonItem ri = o as RibbonItem;
                CUITVItem item = null;
                if (reuseItem && oldItems != null && oldItems.Contains(o))
                {
                    item = oldItems[o] as CUITVItem;
                }
                if (item == null)
                {
                    if (ri == null)
                    {
                        continue;
                    }
                    if (ri is RibbonSeparator)
                    {
                        item = new RibbonItemSeparatorTVItem((RibbonSeparator)ri, custSection);
                    }
                    else
                    {
                        item = RibbonItemContainerTVItem.Create(custSection, ri);
                    }
                }
                if (item != null)
                {
                    parent.Items.Add(item);
                    item.initChildItems();
                }
            }
        }

        /// <summary>
        /// The base check runs first. If it still allows the drop, every dragged ribbon item must
        /// pass RibbonControlAllowedInToolbar, and a single failure rejects the whole drop.
        /// </summary>
        internal override void TVItemDragOver(DragEventArgs e, DragDropEffects initialEffects)
        {
            base.TVItemDragOver(e, initialEffects);
            if (DragDropEffects.None == e.Effects)
                return;

            MultiSelectTreeView.DragDropTVItems dragDropElements = e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems)) as MultiSelectTreeView.DragDropTVItems;
            if (dragDropElements == null)
            {
                return;
            }

            foreach (CUITVItem item in dragDropElements.TreeViewItems)
            {
                if (item != null && item.Tag is RibbonItem)
                {
                    RibbonItem ri = item.Tag as RibbonItem;
                    if (ri != null && !RibbonControlAllowedInToolbar(ri.Id))
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Example: an id that GetRibbonControl cannot find is allowed, a RibbonCommandButton is
        /// refused, and any other control follows its AllowInToolBar flag.
        /// </summary>
        static bool RibbonControlAllowedInToolbar(string uid)
        {
            EvnoTec.Windows.RibbonItem ribbonControl = RibbonContent.GetRibbonControl(uid, false);
            if(ribbonControl != null)
            {
                if (ribbonControl is EvnoTec.ZaldeLix.Ribbon.RibbonCommandButton)
                {
                    return false;
                }
                return ribbonControl.AllowInToolBar;
            }
            return true;
        }

        /// <summary>
        /// The incoming effect is left unchanged when every item passes. It becomes None for a
        /// read-only file, an empty list, any toolbar control, or a ribbon control that is not
        /// allowed.
        /// </summary>
        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            if (commandList == null || CUIFile.ReadOnly || commandList.Count < 1)
            {
                effect = DragDropEffects.None;
                return;
            }

            foreach (CommandListItem item in commandList)
            {
                if (item != null)
                {
                    if (item.IsToolbarControl)
                    {
                        effect = DragDropEffects.None;
                        return;
                    }
                    if (item.IsRibbonControl && !RibbonControlAllowedInToolbar(item.Uid))
                    {
                        effect = DragDropEffects.None;
                        return;
                    }
                }
            }
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Dropping on the middle of this node places the new item after the last child; a split
            // button passes a drop above or below it with itself as the anchor.
            return commandListDrop(CUIFile, QATToolbar, this, commandListItem, MultiSelectTreeView.TVItemOverMode.Middle == overMode ? getLastItem(this) : mouseOverTVItem, MultiSelectTreeView.TVItemOverMode.Middle == overMode ? MultiSelectTreeView.TVItemOverMode.Bottom : overMode, macroCloneAction);
        }

        /// <summary>
        /// Builds the new item in one of two ways: a ribbon control from GetRibbonControl, labelled
        /// with the display name or else the command name, or a RibbonCommandButton copied from a
        /// cloned macro. It returns null, with the toolbar unchanged, when any of these steps
        /// yields nothing.
        /// </summary>
        internal static CUITVItem commandListDrop(CustomizationSection custSection, QuickAccessToolbar quickAccessToolbar, CUITVItem parentItem, CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            RibbonItem item = null;
            // When no node is hovered and no insertion tag is found, the first child's tag is
            // used, so the item goes to the front of the toolbar.
            object insertionItem = CUITVItem.getInsertionItemTag(mouseOverTVItem, MultiSelectTreeView.TVItemOverMode.Middle != overMode);
            if (insertionItem == null && mouseOverTVItem == null)
            {
                insertionItem = CUITVItem.getFirstItemTag(parentItem);
            }
            string displayName = null;

            if (commandListItem.IsRibbonControl)
            {
                if (!RibbonControlAllowedInToolbar(commandListItem.Uid))
                    return null;
                item = RibbonContainerTVItem.GetRibbonControl(quickAccessToolbar, commandListItem.Uid);

                if (item == null)
                {
                    return null;
                }
                displayName = item.Text = (commandListItem.CommandDisplayName == null ? commandListItem.CommandName : commandListItem.CommandDisplayName);
                item.Id = commandListItem.Uid;
            }
            else
            {
                // cloneMenuMacro returning null means the drop is declined, and nothing has been
                // added yet.
                MenuMacro newMacro1 = cloneMenuMacro(custSection, commandListItem.MenuMacro);

                if (newMacro1 == null)
                {
                    return null; //not drag here, just return.
                }

                RibbonCommandButton ri = new RibbonCommandButton(quickAccessToolbar);
                ri.CopyFrom(newMacro1.macro);
                ri.Text = newMacro1.macro.Name;
                item = ri;
                
            }

            if (item == null)
            {
                return null;
            }

            // An index outside the collection, such as -1 when the insertion tag is not in it,
            // makes the item go to the end.
            int insertionIndex = (quickAccessToolbar.RibbonItems as RibbonItemsCollectionBase<RibbonItem>).IndexOf(insertionItem as RibbonItem);
            if (insertionIndex > -1 && insertionIndex < quickAccessToolbar.RibbonItems.Count)
            {
                (quickAccessToolbar.RibbonItems as RibbonItemsCollectionBase<RibbonItem>).Insert(insertionIndex, item);
            }
            else
            {
                (quickAccessToolbar.RibbonItems as RibbonItemsCollectionBase<RibbonItem>).Add(item);
            }

            (item as ElementBase).Parent = quickAccessToolbar;
            // The toolbar is marked modified and its modified event is fired before the new node
            // is looked up by tag among the parent's children.
            quickAccessToolbar.SetIsModified();
            quickAccessToolbar.FireModifiedEvent();

            MultiSelectTreeView tv = parentItem.TreeView;
            return tv.FindTreeViewItemByTag(item, parentItem.Items);
        }


        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return toolbarClone(CUIFile, QATToolbar, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        /// <summary>
        /// Only ribbon item container nodes can be cloned, and anything else returns null. The copy
        /// is placed relative to the ribbon item under the mouse.
        /// </summary>
        internal static object toolbarClone(CustomizationSection custSection, QuickAccessToolbar toolbar, CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            if (!(sourceItem is RibbonItemContainerTVItem))
            {
                return null;
            }

            RibbonItem boInsertionItem = CUITVItem.getInsertionItemTag(mouseOverTVItem, MultiSelectTreeView.TVItemOverMode.Middle != overMode) as RibbonItem;

            RibbonItem sourceContainer = ((RibbonItemContainerTVItem)sourceItem).Item;
            return (toolbar.RibbonItems as RibbonItemsCollectionBase<RibbonItem>).Clone(sourceContainer, boInsertionItem);
        }
        internal override ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Hovering over another toolbar node reorders the toolbars through the parent, and any
            // other target reorders this toolbar's ribbon items.
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            else
            {
                QuickAccessToolbar toolbar = Tag as QuickAccessToolbar;
                return reOrderingItems(toolbar.RibbonItems, draggedElements, mouseOverTVItem, insertAfter);
            }
        }


        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewQATToolbarItemSeparator));
            addEditContextMenuItem(cm, "ID_MENU0007", new RoutedEventHandler(commandNewQATToolbar));
            addEditContextMenuItem(cm, "ID_MENU0008", new RoutedEventHandler(commandNewQATToolbarFlyout));

            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true); 
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandNewQATToolbarItemSeparator(object sender, EventArgs e)
        {
            // The new separator is anchored on LastItem, the last child of this node.
            addQATToolbarItemSeparator(this, LastItem);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // Nothing happens when no items are copied. The flag passed to doPaste is true only
            // when the first copied item is a toolbar node.
            if (MainWindow.Instance.CopiedItems.Count != 0)
            {
                if (MainWindow.Instance.CopiedItems[0] is QATToolbarTVItem)
                {
                    doPaste(sender, e, true);
                }
                else
                    doPaste(sender, e, false);
            }
        }

        protected override void setNewName(string name)
        {
            if (QATToolbar != null)
                QATToolbar.Name = name;
        }

        /// <summary>
        /// Removal happens only when the parent's Tag is a toolbar collection that contains this
        /// toolbar. Workspace references are cleared first, and the method returns false otherwise.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            QuickAccessToolbarCollection parentColl = Parent.Tag as QuickAccessToolbarCollection;
            QuickAccessToolbar toolbar = QATToolbar;
            if (parentColl != null && parentColl.Contains(toolbar))
            {
                removeFromWorkspaces(toolbar);
                parentColl.Remove(toolbar);
                return true;
            }
            return false;
        }

        //Customize workspace mode
        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            // The children are moved aside so that only the checkbox is left to work with while a
            // workspace is being customized.
            HiddenButtons.AddRange(Items);
            Items.Clear();
            CheckBoxVisibility = System.Windows.Visibility.Visible;
            CheckBoxChecked = false;
            // The box is checked only when the workspace's toolbar has both this file's menu group
            // name and this toolbar's ElementID.
            if (ws != null && ws.WorkspaceQuickAccessToolbar != null
                && ws.WorkspaceQuickAccessToolbar.MenuGroup == CUIFile.MenuGroupName && ws.WorkspaceQuickAccessToolbar.ToolbarId == QATToolbar.ElementID)
            {
                CheckBoxChecked = true;
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {
            CheckBoxVisibility = System.Windows.Visibility.Collapsed;
            // The hidden nodes come back in the order they were stored in, and the list is then
            // cleared so that the next Enter starts empty.
            foreach (CUITVItem item in HiddenButtons)
            {
                Items.Add(item);
            }
            HiddenButtons.Clear();
        }

    }
}
