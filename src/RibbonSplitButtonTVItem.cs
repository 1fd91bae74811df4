/*
 * Shows a RibbonSplitButton, held in Tag, as a tree node whose first child is the node for its
 * primary command, followed by one node per entry of SplitButton.Items. Whenever the button raises
 * Modified, the children are rebuilt and existing nodes are reused by their Tag. Drops, clones and
 * moves create RibbonCommandButton or RibbonSeparator copies inside SplitButton.Items, then
 * rebuild the children and mark the button modified. Drops on the node's edges, and reorders among
 * sibling split buttons, are passed to the parent.
 */
using System;
using System.Linq;
using System.Windows;
using EvnoTec.ZaldeLix.Customization.resources;
using System.Windows.Controls;
using System.Collections;


namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonSplitButtonTVItem : RibbonItemContainerTVItem
    {
        internal RibbonSplitButton SplitButton
        {
            get
            {
                return Tag as RibbonSplitButton;
            }
        }

        public RibbonSplitButtonTVItem(RibbonSplitButton splitButton,  CustomizationSection custSection)
            :base (custSection, splitButton, TreeViewItemType.RibbonSplitButton, TreeViewItemIconType.RibbonSplitButton, null, false)
        {            
            // The header is Text with line breaks turned into spaces. Only the command node is
            // added here; entry nodes come from initChildItems or from the Modified handler.
            UpdateLabel();
            Items.Add(new RibbonSplitButtonCommandTVItem(SplitButton.Command, CUIFile));
            // Every Modified event rebuilds the children with reuse, so child nodes whose Tag is
            // still present stay the same objects.
            SplitButton.Modified += SplitButtonModified;
        }

        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(SplitButton?.Text);
        }

        private void SplitButtonModified(object sender, EventArgs e)
        {
            reInitSplitButtonItems(this.SplitButton, CUIFile, this, true);
        }

        internal override void initChildItems()
        {
            if(SplitButton == null)
            {
                return;
            }

            this.Items.Clear();
            // After Clear the count is zero, so the command node is always placed first. Every
            // node built here is new, unlike in reInitSplitButtonItems, which reuses nodes.
            if(this.Items.Count == 0)
            {
                this.Items.Add(new RibbonSplitButtonCommandTVItem(SplitButton.Command, CUIFile));
            }

            foreach (RibbonItem item in SplitButton.Items)
            {
                if(item != null)
                {
                    // An entry that Create cannot map to a node is left out of the tree but stays
                    // in the model.
                    var tvItem = RibbonItemContainerTVItem.Create(CUIFile, item);
                    if(tvItem != null)
                    {
                        this.Items.Add(tvItem);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds parent's children from a split button. With reuseItem, the current nodes are
        /// indexed by Tag and cleared, then the command node and one node per entry are taken from
        /// that index or created. Example: children [cmd, A, B] and a model now holding [B, A, C]
        /// give [cmd, B, A, new C], with the B and A nodes reused.
        /// </summary>
        internal static void reInitSplitButtonItems(RibbonSplitButton ribbonSplitButton, CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if(ribbonSplitButton == null)
            {
                return;
            }

            Hashtable oldItems = null;
            if (reuseItem)
            {
                oldItems = new Hashtable();
                foreach (CUITVItem item in parent.Items)
                {
                    // When two nodes share a Tag, the first one found is the one kept for reuse.
                    if(!oldItems.ContainsKey(item.Tag))
                        oldItems.Add(item.Tag, item);
                }
                parent.Items.Clear();
            }

            // Without reuseItem the list is not cleared, so the command node is added only when
            // parent has no children yet.
            if(parent.Items.Count == 0)
            {
                CUITVItem splitCommandItem = null;
                if (reuseItem && oldItems != null && oldItems.Contains(ribbonSplitButton.Command))
                {
                    splitCommandItem = oldItems[ribbonSplitButton.Command] as CUITVItem;
                }
                if (splitCommandItem == null)
                {
                    splitCommandItem = new RibbonSplitButtonCommandTVItem(ribbonSplitButton.Command, custSection);
                }
                parent.Items.Add(splitCommandItem);
            }

            foreach (RibbonItem item in ribbonSplitButton.Items)
            {
                CUITVItem newItem = null;
                // A node is reused only when its old Tag is this very entry; otherwise Create
                // makes a new one, and entries it cannot map are skipped.
                if (reuseItem && oldItems != null && oldItems.Contains(item))
                {
                    newItem = oldItems[item] as CUITVItem;
                }
                if (newItem == null)
                {
                    newItem = RibbonItemContainerTVItem.Create(custSection, item);
                }
                if (newItem != null)
                {
                    parent.Items.Add(newItem);
                }
            }
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A drop on the top or bottom edge is handed to the parent container, with this node
            // as the target; only a drop on the middle adds an entry to the button.
            if (overMode != MultiSelectTreeView.TVItemOverMode.Middle)
            {
                return (this.Parent as CUIContainerTVItem).OnCommandListDrop(commandListItem, this, overMode, macroCloneAction);
            }

            // Toolbar controls and ribbon controls are refused here. Only a menu macro becomes an
            // entry, as a new RibbonCommandButton appended at the end.
            if (commandListItem.Source == CommandList.ToolBarControl || commandListItem.IsRibbonControl)
            {
                return null;
            }

            MenuMacro macro = commandListItem.MenuMacro;
            if (macro == null)
            {
                return null;
            }

            MultiSelectTreeView tv = this.TreeView;
            RibbonSplitButton sb = this.SplitButton;
            // The button is created with the split button as its parent and copies its data from
            // macro.macro.
            RibbonCommandButton newButton = new RibbonCommandButton(sb);
            newButton.CopyFrom(macro.macro);
            sb.Items.Add(newButton);
            // The result is the child node whose Tag is the new button, looked up among this
            // node's children; it is null if no such node exists at that moment.
            return tv.FindTreeViewItemByTag(newButton, this.Items);
        }


        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Only command button and separator nodes can be cloned in. Their model element is
            // wrapped in a one-item list, and a drop on the bottom edge means insert after the
            // target.
            if (sourceItem == null || !(sourceItem is RibbonCommandButtonTVItem) && !(sourceItem is RibbonItemSeparatorTVItem))
            {
                return null;
            }
            ArrayList items = new ArrayList();
            items.Add(sourceItem.Tag);
            return cloneOrMoveItems(items, mouseOverTVItem, overMode == MultiSelectTreeView.TVItemOverMode.Bottom, false);
        }

        /// <summary>
        /// Copies each element into SplitButton and, when moving, removes the original from its old
        /// container. Returns the last copy made, or null when nothing was copied.
        /// </summary>
        private CustomizationElement cloneOrMoveItems(ArrayList items, CUITVItem mouseOverTVItem, bool insertAfter, bool moving)
        {
            RibbonItem newItem = null;

            bool isRibbonItems = false;
            // The list qualifies only if every element is a RibbonCommandButton or
            // RibbonSeparator. The loop stops at the first element that is not; an empty list
            // leaves the flag false, so nothing is done.
            foreach (var item in items)
            {
                isRibbonItems = item is RibbonCommandButton || item is RibbonSeparator;
                if(!isRibbonItems)
                {
                    break;
                }
            }

            if(isRibbonItems)
            {
                var tv = this.TreeView;
                foreach (var item in items)
                {
                    var ribbonItem = item as RibbonItem;
                    if(ribbonItem != null)
                    {
                        if(ribbonItem is RibbonCommandButton)
                        {
                            newItem = new RibbonCommandButton(this.SplitButton);
                        }
                        else if(ribbonItem is RibbonSeparator)
                        {
                            newItem = new RibbonSeparator(this.SplitButton);
                        }

                        if(newItem != null)
                        {
                            newItem.CopyFrom(ribbonItem);

                            // A drop on the split button node itself appends the copy, and a drop
                            // on one of its entries inserts it at that entry's position. Over any
                            // other node the copy is made but not inserted.
                            if(mouseOverTVItem == this) //top node
                            {
                                this.SplitButton.Items.Add(newItem);
                            }
                            else if(this.SplitButton.ContainerCollection.Contains(mouseOverTVItem.Tag as CustomizationElement)) // Insert item
                            {
                                CustomizationElement overElement = mouseOverTVItem.Tag as CustomizationElement;
                                int index = this.SplitButton.ContainerCollection.IndexOf(overElement.ElementID);
                                // Example: with entries [X, Y, Z] and a drop after Y, IndexOf
                                // gives 1 and the copy goes to index 2, between Y and Z. A drop
                                // before Y puts it at index 1.
                                if (insertAfter && index > -1)
                                    index++;
                                  
                                this.SplitButton.Items.Insert(index, newItem);
                            }
                        }

                        // When moving, the original is removed by its ElementID from the container
                        // that held it, and that container's node is rebuilt.
                        if(moving && ribbonItem.Parent != null && ribbonItem.Parent is ICustomizationContainer)
                        {
                            var obj = ribbonItem.Parent as ICustomizationContainer;
                            obj.ContainerCollection.RemoveAt(obj.ContainerCollection.IndexOf(ribbonItem.ElementID));
                            var tvItem = tv.FindTreeViewItemByTag(ribbonItem.Parent, tv.Items);
                            tvItem?.reInitChildItems();
                        }
                    }
                }
                // The children are rebuilt only once, after every element has been handled; then
                // the button is marked modified.
                this.reInitChildItems();
                this.SplitButton.SetIsModified();
            }

            return newItem;

        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // A drop over a sibling split button, on anything but its middle, reorders the
            // siblings, which the parent owns.
            if (mouseOverTVItem.GetType() == this.GetType() && this.TreeView.CurrentItemOverMode != MultiSelectTreeView.TVItemOverMode.Middle)
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }

            RibbonSplitButtonCommandTVItem commandTVItem = mouseOverTVItem as RibbonSplitButtonCommandTVItem;
            //RibbonSplitButtonCommandTVItem and node middle drop -- replace command
            if (commandTVItem != null && this.TreeView?.CurrentItemOverMode == MultiSelectTreeView.TVItemOverMode.Middle)
            {
                RibbonSplitButtonCommand command = commandTVItem.Tag as RibbonSplitButtonCommand;
                // Only a single dragged RibbonCommandButton or RibbonButton replaces the command,
                // by copying its data into the existing RibbonSplitButtonCommand. Any other drag
                // here changes nothing.
                if(draggedElements != null &&  draggedElements.Count == 1)
                {
                    if (draggedElements[0] is RibbonCommandButton || draggedElements[0] is RibbonButton)
                    {
                        command.CopyFrom(draggedElements[0] as RibbonItem);
                    }
                }
                return this.Items;
            }

            // Entries already under this button are reordered within SplitButton.Items. Anything
            // dragged in from elsewhere is moved into the button through cloneOrMoveItems.
            if (this.Items.Contains(mouseOverTVItem))
            {
                return this.ReOrderingNodes(this.SplitButton.Items, draggedElements, mouseOverTVItem, insertAfter);
            }

            this.cloneOrMoveItems(draggedElements, mouseOverTVItem, insertAfter, true);
            return this.Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            // Under a QAT toolbar, the menu offers toolbar separator, toolbar and flyout commands;
            // elsewhere it offers only a ribbon separator.
            if (Parent is QATToolbarTVItem)
            {
                addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewQATToolbarItemSeparator));
                addEditContextMenuItem(cm, "ID_MENU0007", new RoutedEventHandler(commandNewQATToolbar));
                addEditContextMenuItem(cm, "ID_MENU0008", new RoutedEventHandler(commandNewQATToolbarFlyout));
            }
            else
            {
                addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewRibbonItemSeparator));
            }
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }


        private void commandNewQATToolbarItemSeparator(object sender, EventArgs e)
        {
            this.addQATToolbarItemSeparator(this, LastItem);
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true, false);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // Only the first copied item decides: a command button node is pasted with false as
            // the last doPaste argument, and anything else with true.
            if (MainWindow.Instance?.CopiedItems?.Count > 0 && MainWindow.Instance.CopiedItems[0] is RibbonCommandButtonTVItem)
            {
                doPaste(sender, e, false);
            }
            else
            {
                doPaste(sender, e, true);
            }
        }

        protected override void setNewName(string name)
        {
            // Renaming writes the button's Text, which UpdateLabel reads to build the header.
            SplitButton.Text = name;
        }

        protected override bool OnRemoveElement()
        {
            RibbonFoldPanelTVItem parentTVItem = Parent as RibbonFoldPanelTVItem;

            //ribbon row
            RibbonRowTVItem parentRowTVItem = Parent as RibbonRowTVItem;
            // The parent is tried as a ribbon row, then as a fold panel, then as a QAT toolbar.
            // The button is detached only from the first that matches, and true is returned in
            // every case.
            if (parentRowTVItem != null && parentRowTVItem.Row != null)
            {
                parentRowTVItem.Row?.Items?.Remove(SplitButton);
            }
            else if (parentTVItem != null && parentTVItem.FoldPanel != null)
            {
                parentTVItem.FoldPanel?.Items?.Remove(SplitButton);
            }
            else //QAT toolbar
            {
                QATToolbarTVItem parentQATTVItem = Parent as QATToolbarTVItem;
                if (parentQATTVItem != null && parentQATTVItem.QATToolbar != null)
                {
                    parentQATTVItem.QATToolbar?.RibbonItems?.Remove(SplitButton);
                }
            }

            return true;
        }


        /// <summary>
        /// Command buttons and separators may be dropped inside or beside this node; every other
        /// listed type only beside it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
                                                                                        {
                                                                                            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.BrotherAndChild),
                                                                                            new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.BrotherAndChild),
                                                                                            new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonRowPanelTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonToggleButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonDataBoundDropDownTVItem), AllowedDropLocation.Brother)
                                                                                        };
    }
}
