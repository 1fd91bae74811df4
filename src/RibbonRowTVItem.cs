/*
 * Tree node for a ribbon row, whose children are commands, sub-panels, fold panels and other
 * ribbon items built through RibbonItemContainerTVItem.Create. Drag-over, paste and context-menu
 * rules depend on where the row sits: a row directly under a panel source may take sub-panels and
 * fold panels, while a row nested elsewhere may not. Command-list drops make either a ribbon
 * control or a macro-backed command button and insert it into the row, fold panel or split button
 * model and its tree at the drop position. Clone and reorder keep the row's model Items and the
 * tree's Items in matching order and mark the row modified, and removal detaches the row from
 * whichever container model its parent node holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.IO;
using System.Windows;

using EvnoTec.ZaldeLix.Geometry;
using EvnoTec.Windows;

using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// This class represents a tree node which holds a RibbonRow element.
    /// </summary>
    internal class RibbonRowTVItem : RibbonContainerTVItem
    {
        //-----------------------------------------------------------------------------------

        internal RibbonRow Row
        {
            get
            {
                // Tag holds the row passed to the constructor; any other tag type gives null here.
                return this.Tag as RibbonRow;
            }
        }

        //-----------------------------------------------------------------------------------

        public RibbonRowTVItem(RibbonRow row, CustomizationSection custSection)
            : base(custSection, row, TreeViewItemType.RibbonRow, TreeViewItemIconType.RibbonRow)
        { }

        //-----------------------------------------------------------------------------------

        internal override void initChildItems()
        {
            // Sub-panels and fold panels share one counter, so a fold panel followed by a
            // sub-panel are numbered 1 and 2; other items do not advance it.
            int rowPaneCount = 1;
            foreach (RibbonItem ribbonItem in Row.Items)
            {
                // Null entries and items for which Create returns null get no node, so the tree
                // can have fewer children than Row.Items.
                if (ribbonItem != null)
                {
                    RibbonContainerTVItem item = RibbonItemContainerTVItem.Create(CUIFile, ribbonItem);
                    if (item != null)
                    {
                        if (item is RibbonFoldPanelTVItem)
                        {
                            // The localized text gets a placeholder appended and is then
                            // formatted; the fold-panel form has no space before the number, while
                            // the sub-panel form has one.
                            item.Header = LocalResources.GetString("IDS_ITERATION_PANEL") + "{0}"; ;
                            item.Header = string.Format((string)item.Header, rowPaneCount++);
                        }
                        else if (item is RibbonRowPanelTVItem)
                        {
                            item.Header = LocalResources.GetString("ID_MENU0035") + " {0}";
                            item.Header = string.Format((string)item.Header, rowPaneCount++);
                        }
                        // Each child builds its own children before being attached to this row.
                        item.initChildItems();
                        Items.Add(item);
                    }
                }
            }
        }

        internal override void TVItemDragOver(DragEventArgs e, DragDropEffects initialEffects)
        {
            // Command-list drags are settled here without the base rules: allowed only if every
            // entry is a menu macro or a ribbon control, and then the caller's initial effect is
            // applied.
            CommandList commandList = (CommandList)e.Data.GetData(typeof(CommandList));
            if (commandList != null && commandList.Count > 0)
            {
                bool movable = true;
                foreach (CommandListItem commandListItem in commandList)
                {
                    if (!commandListItem.IsMenuMacro && !commandListItem.IsRibbonControl)
                    {
                        e.Effects = DragDropEffects.None;
                        movable = false;
                        break;
                    }
                }
                if (movable)
                    e.Effects = initialEffects;
                return;
            }
            // Other drags go through the base permission check first; the checks below can only
            // turn an allowed drop into a refused one.
            base.TVItemDragOver(e, initialEffects);
            if (e.Effects != DragDropEffects.None)
            {
                // If the cust item being dragged is a row in some panel, 
                // it cannot be dropped inside a row of a panel
                MultiSelectTreeView.DragDropTVItems dragDropTvItems =
                    e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems)) as MultiSelectTreeView.DragDropTVItems;
                // When the drag started from a sub-panel, fold panel or slideout separator, the
                // drop is refused unless this row's parent is a panel source.
                if (dragDropTvItems != null && 
                    (dragDropTvItems.PointOfDrag.GetType() == typeof(RibbonRowPanelTVItem) ||
                    dragDropTvItems.PointOfDrag.GetType() == typeof(RibbonFoldPanelTVItem) ||
                    dragDropTvItems.PointOfDrag.GetType() == typeof(RibbonPanelSlideoutSeparatorTVItem)))
                {
                    if (!(Parent is RibbonPanelSourceTVItem))
                        e.Effects = DragDropEffects.None;
                }
                // Dragged rows that themselves hold sub-panels or fold panels are also refused by
                // a nested row; missing drag data makes the helper return false.
                if (!(Parent is RibbonPanelSourceTVItem) && containPanelInRibbonRowTVItems(dragDropTvItems?.TreeViewItems))
                {
                    e.Effects = DragDropEffects.None;
                }
            }
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            if (!commandListItem.IsMenuMacro && !commandListItem.IsRibbonControl)
                return null;
            // A drop onto the middle of the row is turned into a drop after its last child.
            if (MultiSelectTreeView.TVItemOverMode.Middle == overMode)
            {
                mouseOverTVItem = CUITVItem.getLastItem(this);
                overMode = MultiSelectTreeView.TVItemOverMode.Bottom;
            }
            return CommandListDrop(CUIFile, Tag as RibbonItem, this, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        /// <summary>
        /// Shared drop routine: it builds the model element, inserts it into the container model at
        /// the index derived from the tree, and returns the tree node tagged with that element. It
        /// returns null when the parent node is missing, the element cannot be made, or the
        /// container is not a row, fold panel or split button.
        /// </summary>
        static internal CUITVItem CommandListDrop(CustomizationSection custSection, RibbonItem ribbonElement, CUITVItem parentItem,
            CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroAction)
        {
            if (parentItem == null)
                return null;

            RibbonItem commandElement = null;
            string displayString = null;

            if (commandListItem.IsRibbonControl)
            {
                // create a new RibbonCommandButton
                commandElement = RibbonContainerTVItem.GetRibbonControl(ribbonElement, commandListItem.Uid);
                if (commandElement == null)
                    return null;
                // The display name is used when present, otherwise the command name, and that
                // string becomes the element's Text.
                displayString = commandElement.Text = commandListItem.CommandDisplayName == null ? 
                                commandListItem.CommandName : commandListItem.CommandDisplayName;
                commandElement.Id = commandListItem.Uid;
            }
            else
            {
                // create a new menumacro reference
                MenuMacro menuMacro = commandListItem.MenuMacro;
                if (menuMacro == null)
                    return null;
                RibbonCommandButton macroCommandButton = new RibbonCommandButton(ribbonElement);
                // The button copies the macro; when its resulting MenuMacroReference is not the
                // command list's macro object, that reference is registered as a new menu macro in
                // this section.
                macroCommandButton.CopyFrom(menuMacro.macro);

                // If this is a new MenuMacroReference, which means MenuMacroReference isn't existing in menuGroup's MenuMacros,
                // add it in.
                if (macroCommandButton.MenuMacroReference != menuMacro)
                {
                    CommandListInterface.AddNewMenuMacro(MainWindow.Instance?.commandListControl, custSection, macroCommandButton.MenuMacroReference);
                }

                commandElement = macroCommandButton;
            }

            if (commandElement == null)
                return null;

            
            // The insertion point is taken after the hovered item unless the mode is Top; an index
            // of -1 means append at the end of the children.
            CUITVItem insertItem = CUITVItem.getInsertionItem(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            int insertIndex = CUITVItem.getInsertionIndex(parentItem.Items, insertItem);
            insertIndex = (insertIndex == -1) ? parentItem.Items.Count : insertIndex;

            //insert the new element
            if (ribbonElement is RibbonRow)
            {
                RibbonRow ribbonRow = ribbonElement as RibbonRow;
                ribbonRow.Items.Insert(insertIndex, commandElement);
            }
            else if (ribbonElement is RibbonFoldPanel)
            {
                RibbonFoldPanel ribbonFolderPanel = ribbonElement as RibbonFoldPanel;
                ribbonFolderPanel.Items.Insert(insertIndex, commandElement);
            }
            else if (ribbonElement is RibbonSplitButton)
            {
                // Note: the splitterbutton has a default containing item of 
                // RibbonSplitButton. The RibbonSplitButton can only be moved 
                // forward/back of each other item.
                insertIndex = insertIndex > 0 ? insertIndex - 1 : 0;
                // The tree-derived index is shifted down by one and clamped at 0, so 3 becomes 2
                // and 0 stays 0; this branch creates no tree node and only looks up an existing
                // node tagged with the new element.
                RibbonSplitButton ribbonSplitButton = ribbonElement as RibbonSplitButton;
                ribbonSplitButton.Items.Insert(insertIndex, commandElement);

                return parentItem.TreeView.FindTreeViewItemByTag(commandElement, parentItem.Items);
            }
            else
            {
                return null;
            }




            //create the cust tree view item and insert
           CUITVItem childTVItem = RibbonItemContainerTVItem.Create(custSection, commandElement);
            // For rows and fold panels the new node goes in at the same index as the model
            // element, keeping both lists aligned.
            parentItem.Items.Insert(insertIndex, childTVItem);

            MultiSelectTreeView treeView = parentItem.TreeView;
            // The returned node is looked up by tag among the parent's children rather than taken
            // from Create directly.
            return treeView.FindTreeViewItemByTag(commandElement, parentItem.Items);
        }

        /// <summary>
        /// Rows and slideout separators are accepted beside a row; sub-panels, fold panels,
        /// buttons, controls, split buttons and item separators are accepted inside it.
        /// </summary>
        static public DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            {new DropPermissionInfo(typeof(RibbonRowTVItem), AllowedDropLocation.Brother),
             new DropPermissionInfo(typeof(RibbonRowPanelTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonFoldPanelTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonCommandButtonTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonButtonTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonToggleButtonTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonDataBoundDropDownTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonControlTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonSplitButtonTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem),AllowedDropLocation.Child),
             new DropPermissionInfo(typeof(RibbonPanelSlideoutSeparatorTVItem),AllowedDropLocation.Brother)
            };

        //-----------------------------------------------------------------------------------

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            RibbonContainerTVItem sourceContainer = sourceItem as RibbonContainerTVItem;
            if (this == null || sourceContainer == null)
                return null;
            // If sourceItem is an item in some row's panel, and this RowTVItem is its parent, then no copy/paste/drop/duplicate is allowed.
            if (Parent is RibbonRowPanelTVItem && sourceItem is RibbonRowPanelTVItem)
                return null;

            // A new instance of the source element's runtime type is made through its
            // parameterless constructor, public or not, parented to this section's menu group and
            // filled by CopyFrom.
            RibbonItem newRibbonElement = (RibbonItem)Activator.CreateInstance(sourceContainer.Item.GetType(), true);
            newRibbonElement.Parent = CUIFile.MenuGroup;
            newRibbonElement.CopyFrom(sourceContainer.Item);

            RibbonContainerTVItem mouseOverTv = null;
            // The hovered position is used only for a container-like item found in both this row's
            // model and its children; otherwise both indices stay -1 and the copy is appended.
            if (mouseOverTVItem is RibbonItemContainerTVItem ||
                mouseOverTVItem is RibbonRowPanelTVItem ||
                mouseOverTVItem is RibbonFoldPanelTVItem)
            {
                mouseOverTv = mouseOverTVItem as RibbonContainerTVItem;
            }
            int indexInRow = -1;
            int indexInTVItems = -1;
            if (mouseOverTv != null && mouseOverTv.Item != null)
            {
                indexInRow = Row.Items.IndexOf(mouseOverTv.Item);
                indexInTVItems = this.Items.IndexOf(mouseOverTVItem);
            }

            RibbonContainerTVItem newTVItem = RibbonItemContainerTVItem.Create(CUIFile, newRibbonElement);
            // Middle drops or an unknown position append, Top inserts before the hovered item, and
            // any other mode inserts after it; with the hovered item third in both lists, Bottom
            // inserts at index 3 in each.
            if (overMode == MultiSelectTreeView.TVItemOverMode.Middle
                || -1 == indexInRow || -1 == indexInTVItems)
            {
                Row.Items.Add(newRibbonElement);
                this.Items.Add(newTVItem);
            }
            else if (overMode == MultiSelectTreeView.TVItemOverMode.Top)
            {
                Row.Items.Insert(indexInRow, newRibbonElement);
                this.Items.Insert(indexInTVItems, newTVItem);
            }
            else
            {
                Row.Items.Insert(indexInRow + 1, newRibbonElement);
                this.Items.Insert(indexInTVItems + 1, newTVItem);
            }

            Row.SetIsModified();
            return newRibbonElement;
        }

        //-----------------------------------------------------------------------------------

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            //check for special cases first
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                // A drop onto another row is handed to the parent so rows are reordered there;
                // other targets reorder this row's items.
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }

            // The model order is changed first, then the children are rebuilt from it.
            ReOrderingNodes(Row.Items, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            Row.SetIsModified();

            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            // The sub-panel and fold-panel commands are enabled only for a row directly under a
            // panel source.
            bool parentPanelSourceExist = Parent is RibbonPanelSourceTVItem;

            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0010", new RoutedEventHandler(commandNewRibbonPanel));
            addEditContextMenuItem(cm, "ID_MENU0011", new RoutedEventHandler(commandNewRibbonRow));
            addContextMenuItem(cm, "ID_MENU0012", new RoutedEventHandler(commandNewRibbonSubPanel), parentPanelSourceExist);
            addContextMenuItem(cm, "ID_MENU0013", new RoutedEventHandler(commandNewFoldPanel), parentPanelSourceExist);
            addEditContextMenuItem(cm, "ID_MENU0008", new RoutedEventHandler(commandNewRibbonFlyout));
            addEditContextMenuItem(cm, "ID_MENU0002", new RoutedEventHandler(commandNewRibbonItemSeparator));
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected virtual void commandNewFoldPanel(object sender, EventArgs e)
        {
            RibbonFoldPanelTVItem panel = createNewRibbonFoldPanel();
            // Creation may return null, in which case no follow-up runs.
            panel?.afterNew(false, false);
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView?.RemoveSelectedTVItems(true, false);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // Null-conditional checks tolerate a missing window or clipboard list; the flag passed
            // to doPaste depends on whether the first copied item is a row.
            if (MainWindow.Instance?.CopiedItems?.Count > 0 && MainWindow.Instance.CopiedItems[0] is RibbonRowTVItem)
            {
                doPaste(sender, e, true);
            }
            else
            {
                doPaste(sender, e, false);
            }
        }

        internal override bool IsPasteAllowed()
        {
            // A nested row refuses a clipboard holding rows that contain panels, or any sub-panel,
            // fold panel or slideout separator; otherwise the base rule decides.
            if (!(Parent is RibbonPanelSourceTVItem))
            {
                if (MainWindow.Instance?.CopiedItems?.Count > 0)
                {
                    if (containPanelInRibbonRowTVItems(MainWindow.Instance?.CopiedItems))
                    {
                        return false;
                    }
                    foreach(CUITVItem tVItem in MainWindow.Instance.CopiedItems)
                    {
                        if(tVItem is RibbonRowPanelTVItem || tVItem is RibbonFoldPanelTVItem || tVItem is RibbonPanelSlideoutSeparatorTVItem)
                        {
                            return false;
                        }
                    }
                }
            }
            return base.IsPasteAllowed();
        }

        /// <summary>
        /// Looks only one level down: true when any row in the collection directly contains a
        /// sub-panel or fold panel node, false for null or empty input.
        /// </summary>
        internal static bool containPanelInRibbonRowTVItems(ICollection items)
        {
            if(items == null)
                return false;
            foreach (CUITVItem tVItem in items)
            {
                if (tVItem  is RibbonRowTVItem)
                {
                    foreach (CUITVItem child in (tVItem as RibbonContainerTVItem)?.Items)
                    {
                        if (child is RibbonRowPanelTVItem || child is RibbonFoldPanelTVItem)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        protected override bool OnRemoveElement()
        {
            // Without a row tag there is nothing to detach, so false is returned.
            if (Row == null)
                return false;
            
            // The row is removed from the container model that matches the parent node's type;
            // under any other parent nothing is removed but true is still returned.
            if (Parent is RibbonPanelSourceTVItem) 
            {
                RibbonPanelSourceTVItem item = Parent as RibbonPanelSourceTVItem;
                item.PanelSource?.Items?.Remove(Row);
            }
            else if(Parent is RibbonRowPanelTVItem)
            {
                // special case : delete row from within the sub-panel.
                RibbonRowPanelTVItem item = Parent as RibbonRowPanelTVItem;
                item.RowPanel?.Items?.Remove(Row);
            }
            else if(Parent is RibbonSplitButtonTVItem)
            {
                RibbonSplitButtonTVItem item = Parent as RibbonSplitButtonTVItem;
                item.SplitButton?.Items?.Remove(Row);
            }
            return true;
        }
    }
}
