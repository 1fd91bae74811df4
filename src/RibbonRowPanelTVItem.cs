/*
 * Shows one RibbonRowPanel, held in the node's Tag, as a tree node whose children are nodes for
 * its RibbonRow entries. The children load lazily: while LazyLoad is set, initChildItems adds only
 * a placeholder. Clone, reorder, paste and remove change the RowPanel model first, then rebuild or
 * renumber the child nodes and mark the panel modified. Command-list drops, and reorders aimed at
 * a sibling row panel, are handed on to the parent node.
 */
using System;
using System.Text;
using System.Windows;
using EvnoTec.ZaldeLix.Customization.resources;
using System.Windows.Controls;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonRowPanelTVItem : RibbonContainerTVItem
    {
        internal RibbonRowPanel RowPanel
        {
            get
            {
                return Tag as RibbonRowPanel;
            }
        }

        public RibbonRowPanelTVItem(RibbonRowPanel rp, CustomizationSection custSection)
            : base(custSection, rp, TreeViewItemType.RibbonRowPanel, TreeViewItemIconType.RibbonSubPanel, null, false)
        {
            // The row nodes are not built here; initChildItems builds them only after LazyLoad has
            // been cleared.
            LazyLoad = true;       
        }

        internal override void initChildItems()
        {
            // While LazyLoad is set, only a placeholder child is added and RowPanel.Items is not
            // read.
            if(LazyLoad)
            {
                createPlaceholderItem();

                return;
            }

            // Numbering counts only RibbonRow entries. Example: for Items [row, other, row] the
            // headers get 1 and 2, because non-row entries are skipped without using up a number.
            int index = 1;
            if(RowPanel.Items == null) return;
            
            foreach (var item in RowPanel.Items)
            {
                var ri = item as RibbonRow;

                if(ri != null)
                {
                    var rtv = new RibbonRowTVItem(ri, this.CUIFile);
                    rtv.Header = string.Format(LocalResources.GetString("ID_MENU0047"), index++);
                    // Each row node builds its own children at once, unlike this lazily loaded
                    // node.
                    rtv.initChildItems();
                    Items.Add(rtv);
                }
            }
        }

        /// <summary>
        /// Accepts only a row node that has a Row. The copy is always appended at the end of
        /// RowPanel.Items, so mouseOverTVItem and overMode do not affect where it goes.
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            var rowTVItem = sourceItem as RibbonRowTVItem;
            if(rowTVItem?.Row == null || RowPanel == null)
            {
                return null;
            }

            // The copy is created with RowPanel as its parent, so it belongs to this panel rather
            // than to the source row's panel.
            RibbonRow newRow = new RibbonRow(RowPanel);
            newRow.CopyFrom(rowTVItem.Row);
            RowPanel.Items.Add(newRow);

            RibbonRowTVItem newRowTVItem = new RibbonRowTVItem(newRow, this.CUIFile);
            this.Items.Add(newRowTVItem);
            // All row headers are renumbered so that the node added last still fits the sequence.
            RibbonPanelSourceTVItem.UpdateRowLabels(this.Items);
            RowPanel.SetIsModified();

            return newRow;
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Only menu macros and ribbon controls are handled. The drop is resolved against the
            // parent node and its Tag as RibbonItem, not against this panel.
            if (!commandListItem.IsMenuMacro && !commandListItem.IsRibbonControl)
            {
                return null;
            }

            return RibbonRowTVItem.CommandListDrop(this.CUIFile, this.Parent?.Tag as RibbonItem, this.Parent, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // A drop onto another row panel node reorders siblings, which the parent owns. Any
            // other drop reorders the rows inside this panel.
            if(mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }

            // The model list is reordered first; the child nodes are then rebuilt from it and
            // renumbered.
            this.ReOrderingNodes(this.RowPanel.Items, draggedElements, mouseOverTVItem, insertAfter);

            reInitChildItems();

            RibbonPanelSourceTVItem.UpdateRowLabels(this.Items);
            RowPanel.SetIsModified();

            return this.Items;
        }

        internal override void TVItemDragOver(DragEventArgs e, DragDropEffects initialEffects)
        {
            base.TVItemDragOver(e, initialEffects);
            // This can only narrow what the base allowed. When containPanelInRibbonRowTVItems
            // reports a panel among the dragged nodes, the drop is refused.
            if(e.Effects != DragDropEffects.None)
            {
                var items = e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems)) as MultiSelectTreeView.DragDropTVItems;
                if(RibbonRowTVItem.containPanelInRibbonRowTVItems(items?.TreeViewItems))
                {
                    e.Effects = DragDropEffects.None;
                }
            }
        }



        /// <summary>
        /// Rows are the only type allowed as children. Every other listed node type may only be
        /// dropped as a sibling of this panel.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
                                                                                        {
                                                                                            new DropPermissionInfo(typeof(RibbonRowPanelTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonRowTVItem), AllowedDropLocation.Child),
                                                                                            new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonToggleButtonTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonDataBoundDropDownTVItem), AllowedDropLocation.Brother)
                                                                                        };
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0010", new RoutedEventHandler(commandNewRibbonPanel));
            addEditContextMenuItem(cm, "ID_MENU0011", new RoutedEventHandler(commandNewRibbonRow));
            addEditContextMenuItem(cm, "ID_MENU0012", new RoutedEventHandler(commandNewRibbonSubPanel));
            addContextMenuItemSeparator(cm);
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true, false);
        }

        protected void commandNewRibbonSubPanel(object sender, EventArgs e)
        {
            // The new sub panel is created by the parent, so it becomes a sibling of this panel.
            // It is given one row at once, before afterNew runs.
            if (Parent != null)
            {
                var rowPanel = Parent.createNewRibbonRowPanel();
                if (rowPanel != null)
                {
                    rowPanel.createNewRibbonRow();
                    rowPanel.afterNew(true, false);
                }
            }
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // Only the first copied item decides: a copied row is pasted with false as the last
            // doPaste argument, and anything else with true.
            if (MainWindow.Instance?.CopiedItems?.Count > 0 && MainWindow.Instance.CopiedItems[0] is RibbonRowTVItem)
            {
                doPaste(sender, e, false);
            }
            else
            {
                doPaste(sender, e, true);
            }
        }

        internal override bool IsPasteAllowed()
        {
            // Paste is refused when containPanelInRibbonRowTVItems finds a panel among the copied
            // nodes; otherwise the base rules apply.
            if(MainWindow.Instance?.CopiedItems?.Count > 0)
            {
                 if(RibbonRowTVItem.containPanelInRibbonRowTVItems(MainWindow.Instance?.CopiedItems))
                {
                    return false;
                }
            }
            return base.IsPasteAllowed();
        }

        protected override bool OnRemoveElement()
        {
            // Only a parent row holds this panel in its Items. Under any other parent nothing is
            // detached, yet true is still returned.
            RibbonRowTVItem parentRowTVItem = Parent as RibbonRowTVItem;
            if(parentRowTVItem != null && RowPanel != null)
            {
                parentRowTVItem.Row?.Items?.Remove(RowPanel);
            }
            return true;
        }
    }
}
