/*
 * Builds and edits the tree of dashboard panels in a customization editor. A panels node lists
 * panel nodes. Each panel node holds row nodes for its upper tool panel, then one separator node,
 * then row nodes for its lower tool panel. A row is not an object of its own: it is the stretch of
 * a tool panel's toolbar items between row-break buttons, so a row node keeps a 1-based RowIndex
 * into that list and a Modifier that shifts the shown number of lower rows past the upper ones.
 * Drops, clones, reorders and removals change the toolbar item lists first, then insert matching
 * tree items or rebuild the children and renumber the rows.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    // Dashboard Panel
    class PanelTVItem : CUIContainerTVItem
    {
        internal Panel Panel
        {
            get { return Tag as Panel; }
        }

        /// <summary>
        /// Returns the first separator child, or null before the children are built. Drop and clone
        /// code use it as the boundary between upper and lower rows.
        /// </summary>
        internal PanelSeparatorTVItem SeparatorItem
        {
            get
            {
                foreach (CUITVItem item in Items)
                    if (item is PanelSeparatorTVItem)
                        return item as PanelSeparatorTVItem;

                return null;
            }
        }

        public PanelTVItem(Panel panel, CustomizationSection custSection)
            : base(custSection, panel, TreeViewItemType.Panel, TreeViewItemIconType.ESWDashboard, panel.Name.ToString(), false) {}

        internal override void UpdateLabel()
        {
            // The null-conditional lets the label update run when Tag holds no Panel.
            Header = Util.ReplaceNewLineWithSpace(Panel?.Name);
        }

        internal override void initChildItems()
        {
            // create child items
            Panel panel = Tag as Panel;
            if (panel != null)
            {
                // The upper row count becomes the lower rows' Modifier so the numbering carries
                // on. With 2 upper rows, the lower rows are labelled 3 and 4. A missing upper tool
                // panel gives 0.
                int idxModifier = populateToolPanelTVItems(panel.UpperToolPanel, this, 0, true);

                // The separator is added even when there is no lower tool panel, so there is
                // always a node from which the first lower row can be appended.
                createPanelSeparator();
                populateToolPanelTVItems(panel.LowerToolPanel, this, idxModifier, false);
            }
        }

        /// <summary>
        /// Walks the tool panel's items in order. It opens row 1 at once and a new row node at each
        /// row-break button; row breaks get no tree node of their own. Returns the number of row
        /// nodes it created, or 0 for a null tool panel. RowIndex counts from 1 within this tool
        /// panel, and idxModifier only shifts the labels.
        /// </summary>
        internal int populateToolPanelTVItems(ToolPanel toolPanel, PanelTVItem parent, int idxModifier, bool isUpperHalf)
        {
            int rows = 0;
            if (toolPanel == null)
                return rows;

            rows++;

            // Row 1 is created before any item is read, so an empty tool panel still shows one
            // empty row.
            PanelRowTVItem panelRow = new PanelRowTVItem(1, idxModifier, CUIFile, toolPanel, isUpperHalf);
            Items.Add(panelRow);

            bool showNewRow = false;

            foreach (ToolbarItemBase item in toolPanel.ToolbarItems)
            {
                ToolbarButton button = item as ToolbarButton;
                ToolbarControl control = item as ToolbarControl;
                ToolbarFlyout flyout = item as ToolbarFlyout;

                CUITVItem newTVItem = null;

                if (newTVItem == null)
                {
                    if (button != null)
                    {
                        if (!button.IsRowBreak)
                            newTVItem = button.IsSeparator ? new PanelItemSeparatorTVItem(button, CUIFile) : new PanelItemTVItem(button, CUIFile) as CUITVItem;
                        else
                            showNewRow = true;
                    }
                    else if (control != null)
                        newTVItem = new PanelControlTVItem(control, CUIFile);
                    else if (flyout != null)
                    {
                        newTVItem = new PanelFlyoutTVItem(flyout, CUIFile);
                        // The flag is reset first so a value from an earlier build does not stay.
                        // A flyout whose target alias belongs to its own parent tool panel is only
                        // flagged, not expanded, which stops endless recursion through its
                        // children.
                        flyout.IsCircular = false;
                        // check if circular referencing
                        if (!flyout.Parent.Aliases.Contains(flyout.ToolbarReference))
                            newTVItem.initChildItems();
                        else
                            flyout.IsCircular = true;
                    }
                    else
                        continue;
                }

                // The new row is opened as soon as the break is read, so a break at the very end
                // of the list gives an empty last row.
                if (showNewRow)
                {
                    rows++;
                    panelRow = new PanelRowTVItem(rows, idxModifier, CUIFile, toolPanel, isUpperHalf);
                    Items.Add(panelRow);
                    showNewRow = false;
                }
                if (newTVItem != null)
                    panelRow.Items.Add(newTVItem);
            }
            return rows;
        }

        internal void createPanelSeparator()
        {
            Items.Add(new PanelSeparatorTVItem(CUIFile));
        }

        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {}

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            IsExpanded = true;
            // A Bottom drop goes into the last child. Any other mode goes into the item just
            // before the separator, which is the last upper row.
            CUITVItem lastItem = overMode == MultiSelectTreeView.TVItemOverMode.Bottom ? LastItem : SeparatorItem.PrevItem;
            // When there are no lower rows the separator is the last child, so the code steps back
            // to the last upper row.
            if (lastItem is PanelSeparatorTVItem)
                lastItem = lastItem.PrevItem;
            if (lastItem == null || !(lastItem is PanelRowTVItem))
                return null;

            // Passing the row itself with Middle mode makes the row treat this as a drop onto the
            // row, which it places after its last item.
            return ((PanelRowTVItem)lastItem).OnCommandListDrop(commandListItem, lastItem, MultiSelectTreeView.TVItemOverMode.Middle, macroCloneAction);
        }

        /// <summary>
        /// Creates a new empty row, then fills it with clones. A dropped row gives its items
        /// without the row breaks; a dropped toolbar gives all its items. Any other source still
        /// adds the empty row and returns null. Otherwise it returns the last clone made.
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            object newItem = null;

            PanelRowTVItem dropPanelRow = sourceItem as PanelRowTVItem;
            ToolbarTVItem toolbarTVItem = sourceItem as ToolbarTVItem;
            PanelRowTVItem newPanelRow;
            if (Items.Contains(mouseOverTVItem))
            {
                // Top on the first child has no previous item, so that case falls through to
                // adding a row at the start of the upper tool panel.
                if (overMode != MultiSelectTreeView.TVItemOverMode.Top || mouseOverTVItem.PrevItem != null)
                {
                    // Top means "after the previous item", so both modes come down to placing a
                    // new row after targetItem.
                    CUITVItem targetItem = overMode == MultiSelectTreeView.TVItemOverMode.Top ? mouseOverTVItem.PrevItem : mouseOverTVItem;

                    PanelRowTVItem targetPanelRow = targetItem as PanelRowTVItem;
                    PanelSeparatorTVItem targetSeparatorPanelRow = targetItem as PanelSeparatorTVItem;
                    if (targetPanelRow != null)
                    {
                        targetPanelRow.insertNewRow(null, null);
                        // The row that insertNewRow adds is read back as the item right after the
                        // target row.
                        newPanelRow = targetPanelRow.NextItem as PanelRowTVItem;
                    }
                    else if (targetSeparatorPanelRow != null)
                    {
                        targetSeparatorPanelRow.appendNewRow(null, null);
                        // appendNewRow puts its row in the lower part, and that row is read back
                        // as the item right after the separator.
                        newPanelRow = SeparatorItem.NextItem as PanelRowTVItem;
                    }
                    else
                        return null;
                }
                else
                    newPanelRow = addPanelRow(Panel.UpperToolPanel, this, 0, true, 0);
            }
            else
                newPanelRow = addPanelRow(Panel.UpperToolPanel, this, 0, true, 0);


            // Finds the item where the new row ends. Clones are placed against it so they land in
            // the new row and not in the next one. It is null when the row runs to the end of the
            // list.
            int index = newPanelRow.ToolPanel.indexOfRowBreak(newPanelRow.RowIndex);
            ToolbarItemBase insertionItem = index < newPanelRow.ToolPanel.ToolbarItems.Count ? newPanelRow.ToolPanel.ToolbarItems[index] : null;

            if (dropPanelRow != null)
            {
                foreach (ToolbarItemBase elem in dropPanelRow.CUIElements)
                {
                    ToolbarButton button = elem as ToolbarButton;
                    // Row breaks are skipped so the copied row does not split into several rows
                    // inside the new one.
                    if (button == null || !button.IsRowBreak)
                        newItem = newPanelRow.ToolPanel.ToolbarItems.Clone(elem, insertionItem);
                }
                return newItem;
            }
            else if (toolbarTVItem != null)
            {
                foreach (ToolbarItemBase item in toolbarTVItem.Toolbar.ToolbarItems)
                    newItem = newPanelRow.ToolPanel.ToolbarItems.Clone(item, insertionItem);
                return newItem;
            }
            return newItem;
        }

        /// <summary>
        /// Renumbers every row after firstItem. The flag starts true and is cleared only by a
        /// separator met after firstItem, so rows in firstItem's own tool panel shift their
        /// RowIndex and rows of the lower part shift only their Modifier. Example: removing upper
        /// row 2 of 3 with 2 lower rows gives upper row 3 RowIndex 2, and the lower rows' Modifier
        /// goes from 3 to 2, so their labels become 3 and 4.
        /// </summary>
        internal void UpdateRowIndex(PanelRowTVItem firstItem, int modifier)
        {
            bool reachedFirstItem = false;
            bool isUpperPart = true;
            foreach (CUITVItem item in Items)
            {
                if (item is PanelSeparatorTVItem)
                {
                    if (reachedFirstItem)
                        isUpperPart = false;
                    continue;
                }
                if (!reachedFirstItem)
                {
                    if (item == firstItem)
                        reachedFirstItem = true;
                }
                else
                    (item as PanelRowTVItem).UpdateIndex(modifier, isUpperPart);
            }
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Dropping onto another panel node is a reorder of panels, so the parent handles it.
            if (mouseOverTVItem.GetType() == GetType())
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);

            // If the target is one of the dragged rows, nothing moves and the children are left as
            // they were.
            CUITVItem insertItem = getInsertionItem(mouseOverTVItem, insertAfter);

            // mouse not on Separator item or the element itself
            if (insertItem == null || !draggedElements.Contains(insertItem))
            {
                ToolPanel upperToolPanel = Panel.UpperToolPanel;
                ToolPanel lowerToolPanel = Panel.LowerToolPanel;

                // if target not Separator item, then it must be in a PanelRow
                PanelRowTVItem insertPanelRow = insertItem as PanelRowTVItem;
                ToolPanel insertToolPanel;
                // With no target row (the separator or nothing), dropping after goes to the lower
                // tool panel and dropping before goes to the upper one. A missing lower tool panel
                // is created and attached to the panel at LowerLeft.
                if (insertPanelRow == null)
                {
                    insertToolPanel = insertAfter ? lowerToolPanel : upperToolPanel;
                    if (insertToolPanel == null)
                    {
                        insertToolPanel = new ToolPanel(CUIFile.MenuGroup);
                        new ToolPanelRef(insertToolPanel, Panel, PanelPosition.LowerLeft);
                        lowerToolPanel = insertToolPanel;
                    }
                }
                else
                    insertToolPanel = insertPanelRow.ToolPanel;

                // mark new row on source and destination
                if (upperToolPanel.ToolbarItems.Count > 0)
                {
                    // A temporary row break is added to the end of each non-empty tool panel, so
                    // the last row, like every other row, ends with a break. CUIElements takes a
                    // row's items up to and including its break, so moved rows stay apart at the
                    // destination. These breaks are removed again further down.
                    new ToolbarButton(upperToolPanel)
                    {
                        IsRowBreak = true
                    };
                }
                if (lowerToolPanel != null && lowerToolPanel.ToolbarItems.Count > 0)
                {
                    new ToolbarButton(lowerToolPanel)
                    {
                        IsRowBreak = true
                    };
                }

                // remove dragged rows from source
                ArrayList itemsToMove = new ArrayList();
                // A target row's items are inserted before its start, so the dragged rows land
                // above it. Dropping on the separator or on nothing appends them to the end of the
                // chosen tool panel.
                int targetRowIndex = insertPanelRow != null ? insertPanelRow.RowIndex : 0;

                foreach (object draggedObject in draggedElements)
                {
                    // For each dragged row above the target in the same tool panel, the target's
                    // RowIndex drops by one, because removing that row moves the target up.
                    // Example: dragging row 1 onto row 3 makes the target row 2, and the items are
                    // inserted at row 2's start after the removal.
                    if (draggedObject is PanelRowTVItem)
                    {
                        PanelRowTVItem item = draggedObject as PanelRowTVItem;
                        itemsToMove.AddRange(item.CUIElements);
                        // update if on the same tool panel and dragged item is above target
                        if (insertPanelRow != null && item.ToolPanel == insertToolPanel && item.RowIndex < targetRowIndex)
                            insertPanelRow.UpdateIndex(-1, true);
                    }
                }
                // Each item is removed from whichever tool panel holds it, so rows can move
                // between the upper and lower parts.
                foreach (ToolbarItemBase item in itemsToMove)
                {
                    if (upperToolPanel.ToolbarItems.Contains(item))
                        upperToolPanel.ToolbarItems.Remove(item);
                    else if (lowerToolPanel != null && lowerToolPanel.ToolbarItems.Contains(item))
                        lowerToolPanel.ToolbarItems.Remove(item);
                }

                // get index where to insert dragged items
                int index = insertItem != null && !(insertItem is PanelSeparatorTVItem) ? insertToolPanel.indexOfRowStart(insertPanelRow.RowIndex) : insertToolPanel.ToolbarItems.Count;

                // insert dragged rows to target
                foreach (ToolbarItemBase item in itemsToMove)
                    insertToolPanel.ToolbarItems.Insert(index++, item);

                // remove new row tags if required
                if (upperToolPanel.ToolbarItems.Count > 0)
                {
                    // Drops the trailing break left from the temporary marker, so a tool panel
                    // does not end with an empty row.
                    ToolbarButton button = upperToolPanel.ToolbarItems[upperToolPanel.ToolbarItems.Count - 1] as ToolbarButton;
                    if (button != null && button.IsRowBreak)
                        upperToolPanel.ToolbarItems.Remove(button);
                }
                if (lowerToolPanel != null && lowerToolPanel.ToolbarItems.Count > 0)
                {
                    ToolbarButton button = lowerToolPanel.ToolbarItems[lowerToolPanel.ToolbarItems.Count - 1] as ToolbarButton;
                    if (button != null && button.IsRowBreak)
                        lowerToolPanel.ToolbarItems.Remove(button);
                }

                // Rows may have moved between tool panels and been renumbered, so the children are
                // rebuilt from the item lists and not patched.
                reInitChildItems();
                upperToolPanel.SetIsModified();
            }
            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0018", new RoutedEventHandler(commandCopyToRibbonPanels));

            // Delete Panel
            addContextMenuItem(cm, "ID_CUI3404", new RoutedEventHandler(commandRemove), IsEditEnable);
        }

        /// <summary>
        /// Reports a name clash when the name is not free among the panels of the parent's
        /// collection. With no collection, nothing clashes.
        /// </summary>
        protected override bool brotherExist(string name)
        {
            PanelCollection panels = Panel.Parent.Panels;
            if (panels == null)
                return false;
            return !panels.IsNameFree(name);
        }

        protected override void setNewName(string name)
        {
            Panel.Name = name;
        }

        /// <summary>
        /// Removes the panel only when the parent is the panels node and its PanelSet holds this
        /// panel. Workspace references are cleared before the panel leaves the set.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            PanelsTVItem panelsTVItem = Parent as PanelsTVItem;
            if (panelsTVItem == null)
                return false;
            if (panelsTVItem.PanelSet.Panels.Contains(Panel))
            {
                removeFromWorkspaces(Panel);
                panelsTVItem.PanelSet.Panels.Remove(Panel);
                return true;
            }
            return false;
        }
    }

    // Dashboard PanelRow
    class PanelRowTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// 1-based position of the row within its own tool panel. Each row-break button before it
        /// adds one.
        /// </summary>
        internal int RowIndex { get; private set; }

        /// <summary>
        /// Offset added to RowIndex only for the label. Lower rows use it to carry on after the
        /// upper row count.
        /// </summary>
        internal int Modifier { get; private set; }

        internal ToolPanel ToolPanel
        {
            get { return Tag as ToolPanel; }
        }

        /// <summary>
        /// Collects the row's items from its start through its closing row break. The Count bound
        /// ends the loop for a row that runs to the end of the list, so the last row has no break
        /// in its result.
        /// </summary>
        internal ArrayList CUIElements
        {
            get
            {
                ArrayList CUIElements = new ArrayList();
                for (int index = ToolPanel.indexOfRowStart(RowIndex); index <= ToolPanel.indexOfRowBreak(RowIndex) && index < ToolPanel.ToolbarItems.Count; index++)
                    CUIElements.Add(ToolPanel.ToolbarItems[index]);
                return CUIElements;
            }
        }
        
        /// <summary>
        /// Tells whether the row belongs to the upper tool panel; insertNewRow passes it on to the
        /// new row.
        /// </summary>
        internal bool IsInUpperPanel { get; private set; } = true;

        public PanelRowTVItem(int rowIndex, int modifier, CustomizationSection custSection, ToolPanel toolPanel, bool upperOrLower)
            : base(custSection, toolPanel, TreeViewItemType.PanelRow, TreeViewItemIconType.TabletMenus, null, false)
        {
            RowIndex = rowIndex;
            Modifier = modifier;
            IsInUpperPanel = upperOrLower;
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            string strPanelRow = LocalResources.GetString("ID_MENU0047");
            // Example: lower row 1 with Modifier 3 is formatted with the number 4.
            Header = string.Format(strPanelRow, RowIndex + Modifier);
        }

        /// <summary>
        /// Finds its own items by counting row breaks until rows reaches RowIndex, then adds items
        /// up to the next break. Breaks before the row are skipped without nodes.
        /// </summary>
        internal override void initChildItems()
        {
            // not defined
            if (ToolPanel == null)
                return;

            ToolbarItemCollection items = ToolPanel.ToolbarItems;
            int rows = 1;
            foreach (ToolbarItemBase item in items)
            {
                ToolbarButton button = item as ToolbarButton;
                if (rows < RowIndex)
                {
                    // there are previous rows
                    if (button != null && button.IsRowBreak)
                        rows++;
                }
                else
                {
                    ToolbarControl control = item as ToolbarControl;
                    ToolbarFlyout flyout = item as ToolbarFlyout;

                    CUITVItem newTVItem = null;

                    if (newTVItem == null)
                    {
                        if (button != null)
                        {
                            if (button.IsRowBreak)
                                break;      // row end
                            newTVItem = button.IsSeparator ? new PanelItemSeparatorTVItem(button, CUIFile) : new PanelItemTVItem(button, CUIFile) as CUITVItem;
                        }
                        else if (control != null)
                            newTVItem = new PanelControlTVItem(control, CUIFile);
                        else if (flyout != null)
                        {
                            newTVItem = new PanelFlyoutTVItem(flyout, CUIFile);
                            flyout.IsCircular = false;
                            // A flyout node is added before its children are built, then newTVItem
                            // is set to null so the shared add below does not insert it twice. The
                            // circular check matches the one used when building a panel.
                            Items.Add(newTVItem);
                            // check if circular referencing
                            if (!flyout.Parent.Aliases.Contains(flyout.ToolbarReference))
                                newTVItem.initChildItems();
                            else
                                flyout.IsCircular = true;
                            newTVItem = null;
                        }
                        else
                            continue;
                    }
                    if (newTVItem != null)
                        Items.Add(newTVItem);
                }
            }
        }

        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {}

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A drop onto the row itself is treated as a drop onto its last item, so new commands
            // join the end of the row.
            if (mouseOverTVItem == this)
                mouseOverTVItem = LastItem;
            return commandListDrop(CUIFile, ToolPanel, this, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        /// <summary>
        /// Creates a toolbar control or a button for a dropped command in toolPanel, and inserts
        /// its node under parentItem. parentItem must be a PanelRowTVItem, since its RowIndex is
        /// read. Returns the new node looked up by its tag, or null when the macro cannot be
        /// cloned.
        /// </summary>
        internal static CUITVItem commandListDrop(CustomizationSection custSection, ToolPanel toolPanel, CUITVItem parentItem, CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroAction)
        {
            // Insert after Tag
            object editLayoutItemTag = getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);

            // With neither a target tag nor a hovered item, the row's first item's tag is used as
            // the anchor.
            if (editLayoutItemTag == null && mouseOverTVItem == null)
                editLayoutItemTag = getFirstItemTag(parentItem);

            // With no anchor tag, the index of the row's end break is used, which puts the new
            // item at the end of the row.
            int insertIndex = editLayoutItemTag != null ? toolPanel.ToolbarItems.IndexOf(editLayoutItemTag as ToolbarItemBase) : toolPanel.indexOfRowBreak((parentItem as PanelRowTVItem).RowIndex);
            MultiSelectTreeView tvParent = parentItem.TreeView;
            // The tree index is the list index measured from the row start. Each item in the row
            // has one child node, so example: row start 4 and insertIndex 6 give child index 2.
            int treeIndex = insertIndex - toolPanel.indexOfRowStart((parentItem as PanelRowTVItem).RowIndex);

            if (commandListItem.Source == CommandList.ToolBarControl)
            {
                // For controls, the list entry's Uid holds the ControlType name. Enum.Parse throws
                // if the Uid names no member.
                ControlType type = (ControlType)Enum.Parse(typeof(ControlType), commandListItem.Uid, false);
                ToolbarControl ctrl = new ToolbarControl(type, toolPanel, insertIndex);
                CUITVItem newTVItem = new PanelControlTVItem(ctrl, custSection);
                // The tree child index is the tool panel index relative to the row start.
                parentItem.Items.Insert(treeIndex, newTVItem);
                return tvParent.FindTreeViewItemByTag(ctrl, parentItem.Items);
            }
            else
            {
                // Commands are cloned into this customization section first; the button refers to
                // the clone's ElementID.
                MenuMacro sourceMenuMacro = cloneMenuMacro(custSection, commandListItem.MenuMacro);
                if (sourceMenuMacro == null)
                    return null;

                ToolbarButton button = new ToolbarButton(sourceMenuMacro.ElementID, null, toolPanel, insertIndex);
                CUITVItem newTVItem = new PanelItemTVItem(button, custSection);
                parentItem.Items.Insert(treeIndex, newTVItem);
                return tvParent.FindTreeViewItemByTag(button, parentItem.Items);
            }
        }

        /// <summary>
        /// Copies a dropped node into this row's tool panel. Flyouts, controls, buttons and
        /// separators are cloned in directly. A dropped row becomes a new flyout over a temporary
        /// tool panel. A dropped toolbar becomes a new flyout filled with the toolbar's buttons.
        /// Returns the new element, or null when it cannot place one.
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            PanelFlyoutTVItem flyoutItem = sourceItem as PanelFlyoutTVItem;
            PanelItemTVItem itemItem = sourceItem as PanelItemTVItem;
            PanelControlTVItem ctrlItem = sourceItem as PanelControlTVItem;
            PanelRowTVItem rowItem = sourceItem as PanelRowTVItem;
            PanelItemSeparatorTVItem separatorItem = sourceItem as PanelItemSeparatorTVItem;
            ToolbarTVItem toolbarTVItem = sourceItem as ToolbarTVItem;


            // calculate where to place clone
            ToolbarItemBase targetData;        // Tag of mouseover item
            if (mouseOverTVItem is PanelRowTVItem)
            {
                PanelRowTVItem panelRow = mouseOverTVItem as PanelRowTVItem;
                // Top on a row uses the end of the row before it; other modes use the end of the
                // hovered row. The item found there anchors the clone, and null means the end of
                // the list.
                int index = overMode == MultiSelectTreeView.TVItemOverMode.Top ? panelRow.ToolPanel.indexOfRowBreak(panelRow.RowIndex - 1) : panelRow.ToolPanel.indexOfRowBreak(panelRow.RowIndex);
                targetData = index < panelRow.ToolPanel.ToolbarItems.Count ? panelRow.ToolPanel.ToolbarItems[index] : null;
            }
            else
            {
                // mouseOverTVItem to real mouseover item
                targetData = getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top) as ToolbarItemBase;

                // No anchor from the hovered item means the clone goes to the end of this row, or
                // to the end of the list when this is the last row.
                if (targetData == null)
                {
                    // Panel source item. Last element of row or end of panel if no more rows
                    int index = ToolPanel.indexOfRowBreak(RowIndex);
                    targetData = index < ToolPanel.ToolbarItems.Count ? ToolPanel.ToolbarItems[index] : null;
                }
            }

            CustomizationSection src = sourceItem.CUIFile;
            CustomizationElement newCUIElement = null;

            // The new flyout's contents go into the tool panel found by the flyout's alias. Only
            // ToolbarButton items of the toolbar are copied into it.
            if (toolbarTVItem != null)
            {
                PanelFlyoutTVItem newFlyoutTVItem = addPanelFlyout(this, mouseOverTVItem);
                if (newFlyoutTVItem == null)
                    return null;
                ToolbarFlyout newFlyout = newFlyoutTVItem.Tag as ToolbarFlyout;
                ToolPanel newFlyoutToolPanel = CUIFile.MenuGroup.ToolPanels.FindToolPanelWithAlias(newFlyout.ToolbarReference);
                if (newFlyoutToolPanel == null)
                    return null;

                foreach (ToolbarItemBase elem in toolbarTVItem.Toolbar.ToolbarItems)
                {
                    // Items that are not buttons are skipped, so controls and flyouts in the
                    // toolbar are not copied.
                    if (elem is ToolbarButton)
                        newFlyoutToolPanel.ToolbarItems.Clone(elem, null);
                }
                newCUIElement = newFlyout;
            }
            if (flyoutItem != null)
            {
                ToolbarFlyout flyout = flyoutItem.Tag as ToolbarFlyout;
                newCUIElement = ToolPanel.ToolbarItems.Clone(flyout, targetData);
            }
            else if (ctrlItem != null)
                newCUIElement = ToolPanel.ToolbarItems.Clone(ctrlItem.Tag as ToolbarControl, targetData);
            else if (itemItem != null || separatorItem != null)
                newCUIElement = ToolPanel.ToolbarItems.Clone(sourceItem.Tag as ToolbarButton, targetData);
            else if (rowItem != null)
            {
                // create flyout and paste contents
                ToolPanel tempPanel = new ToolPanel(CUIFile.MenuGroup, true);

                // Only buttons that are not row breaks move into the temporary tool panel, so
                // controls and flyouts of the dropped row are left out.
                foreach (ToolbarItemBase item in rowItem.CUIElements)
                {
                    if (item is ToolbarButton && !(item as ToolbarButton).IsRowBreak)
                        tempPanel.ToolbarItems.Clone(item, null);
                }

                int insertIndex = ToolPanel.ToolbarItems.IndexOf(targetData);

                // The flyout points at the temporary tool panel through its first alias and is
                // placed at the anchor's index in this tool panel.
                newCUIElement = new ToolbarFlyout(tempPanel.Name, null, CUIFile.MenuGroupName, tempPanel.Aliases[0], ToolPanel, insertIndex);
            }
            return newCUIElement;
        }

        internal void insertNewRow(object sender, EventArgs e)
        {
            // The new row's position is the row's label number, RowIndex plus Modifier, and it
            // keeps this row's upper/lower side and Modifier.
            addPanelRow(ToolPanel, Parent as PanelTVItem, RowIndex + Modifier, IsInUpperPanel, Modifier);
        }

        /// <summary>
        /// True moves the row's number within its tool panel. False moves only the label offset,
        /// which UpdateRowIndex uses for lower rows when upper rows change.
        /// </summary>
        internal void UpdateIndex(int modifier, bool isIndexChanged)
        {
            if (isIndexChanged)
                RowIndex += modifier;
            else
                Modifier += modifier;
            UpdateLabel();
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Dropping onto another row is a reorder of rows, so the panel node handles it. Other
            // drops reorder items within this row's tool panel.
            if (mouseOverTVItem.GetType() == GetType())
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);

            return reOrderingItems(ToolPanel.ToolbarItems, draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0010", new RoutedEventHandler(commandNewPanel));

            // Insert Row
            addEditContextMenuItem(cm, "ID_MENU0011", new RoutedEventHandler(insertNewRow));

            // Insert Flyout
            addEditContextMenuItem(cm, "ID_MENU0019", new RoutedEventHandler(insertNewFlyout));

            // Insert Separator
            addEditContextMenuItem(cm, "ID_MENU0002", new RoutedEventHandler(insertPanelItemSeparator));
            // Remove
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), false, true);

            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        void insertNewFlyout(object sender, EventArgs e)
        {
            PanelFlyoutTVItem newFlyoutTVItem = addPanelFlyout(this, LastItem);
            // The new flyout is added after the row's last item, then its follow-up setup runs.
            newFlyoutTVItem.afterNew(false, true);
        }

        void insertPanelItemSeparator(object sender, EventArgs e)
        {
            addPanelItemSeparator(this, null);
        }

        /// <summary>
        /// Removes this row's items from its tool panel. The lone row of a tool panel is handled
        /// apart. For the upper tool panel it is kept but emptied, after a message, and false is
        /// returned. For the lower tool panel the whole lower part is dropped. After removing a
        /// row, the rows after it are renumbered.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            PanelTVItem panelTVItem = Parent as PanelTVItem;
            if (ToolPanel.Rows <= 1)
            {
                // dont delete top row
                if (ToolPanel == panelTVItem.Panel.UpperToolPanel)
                {
                    MainWindow.ShowMessageBox(LocalResources.GetString("ID_MENU0078"), MessageBoxButton.OK);
                    // The emptied upper panel keeps one blank row, which the parent rebuild shows
                    // as row 1.
                    ToolPanel.ToolbarItems.Clear();
                    Parent.reInitChildItems();
                    return false;
                }
                // delete lower panel
                else if (ToolPanel == panelTVItem.Panel.LowerToolPanel)
                {
                    panelTVItem.Panel.LowerPanel = null;
                    return true;
                }
                return false;
            }
            int rows = ToolPanel.Rows;

            ToolbarItemCollection items = ToolPanel.ToolbarItems;
            foreach (ToolbarItemBase item in CUIElements)
                items.Remove(item);

            // The last row has no closing break of its own, so removing it leaves the previous
            // row's break at the end; that break is removed too. Example: with 3 rows, removing
            // row 3 leaves row 2's break last.
            if (RowIndex == rows)
            {
                ToolbarButton button = items[items.Count - 1] as ToolbarButton;
                if (button != null && button.IsRowBreak)
                    items.RemoveAt(items.Count - 1);
            }
            panelTVItem.UpdateRowIndex(this, -1);

            return true;
        }
    }

    // Dashboard Panel Separator
    class PanelSeparatorTVItem : CUIItemTVItem
    {
        /// <summary>
        /// A separator has no tag and stands for no toolbar data; it only marks the line between
        /// upper and lower rows.
        /// </summary>
        public PanelSeparatorTVItem(CustomizationSection custSection)
            : base(custSection, null, TreeViewItemType.PanelSeparator, TreeViewItemIconType.NoIcon, null, false)
        {
            Header = LocalResources.GetString("ID_MENU0037");
        }

        /// <summary>
        /// Adds a row to the lower part. With no lower tool panel, it creates one at LowerLeft,
        /// adds its row 1 offset by the upper row count, and scrolls to it. Otherwise it adds a row
        /// to the existing lower panel with the same offset.
        /// </summary>
        internal void appendNewRow(object sender, EventArgs e)
        {
            Panel panel = Parent?.Tag as Panel;
            ToolPanel toolPanel = panel?.LowerToolPanel;
            if (toolPanel == null)
            {
                // lower half panel not defined
                toolPanel = new ToolPanel(CUIFile.MenuGroup);
                ToolPanelRef toolPanelRef = new ToolPanelRef(toolPanel, panel, PanelPosition.LowerLeft);

                MultiSelectTreeView tv = TreeView;
                CUITVItem parentItem = Parent;
                // The Modifier is the upper row count, so with 2 upper rows the new lower row is
                // labelled 3.
                parentItem.Items.Add(new PanelRowTVItem(1, panel.UpperToolPanel.Rows, CUIFile, toolPanel, false));

                CUITVItem newItem = tv.FindTreeViewItemByTag(toolPanel, parentItem.Items);
                if (newItem != null)
                    newItem.BringIntoView(true, false, false);
            }
            else
            {
                // lower half panel defined
                addPanelRow(toolPanel, Parent as PanelTVItem, panel.UpperToolPanel.Rows, false, panel.UpperToolPanel.Rows);
            }
        }

        /// <summary>
        /// Any reorder that starts on the separator is handled by the parent panel node.
        /// </summary>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0010", new RoutedEventHandler(commandNewPanel));
            // Append Row
            addEditContextMenuItem(cm, "ID_MENU0011", new RoutedEventHandler(appendNewRow));
        }

        /// <summary>
        /// The separator is part of every panel's layout, so removing it is always refused.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            return false;
        }

    }

    /// <summary>
    /// Top node listing every dashboard panel. Tag holds the PanelCollection that is shown, while
    /// PanelSet is read from the menu group's dashboard panel set.
    /// </summary>
    class PanelsTVItem : CUIContainerTVItem
    {
        internal PanelSet PanelSet
        {
            get { return CUIFile.MenuGroup.DashboardPanelSet; }
        }

        // holds Panel collection
        public PanelCollection Panels
        {
            get { return Tag as PanelCollection; }
        }

        public PanelsTVItem(PanelCollection panels, CustomizationSection custSection)
            : base(custSection, panels, TreeViewItemType.Panels, TreeViewItemIconType.ESWDashboard, "TV_Panels", true)
        {
            // With lazy loading on, only a placeholder child is built until lazy loading is turned
            // off and the children are built again.
            LazyLoad = true;
        }

        internal override void initChildItems()
        {
            if (LazyLoad)
            {
                createPlaceholderItem();
                return;
            }

            // dont create child items if no toolbar list
            if (Panels == null)
                return;

            // create child items
            foreach (Panel panel in Panels)
            {
                PanelTVItem panelTVItem = new PanelTVItem(panel, CUIFile);
                Items.Add(panelTVItem);
                // Each panel's rows are built at once, so the whole panel tree exists once this
                // node loads.
                panelTVItem.initChildItems();
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            PanelTVItem panelItem = sourceItem as PanelTVItem;
            CustomizationSection src = sourceItem.CUIFile;
            CustomizationElement newCUIElement = null;
            // A drop on this node itself has no anchor panel. Otherwise the hovered item's tag
            // gives the anchor, before or after it by mode.
            Panel targetData = mouseOverTVItem != this ? getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top) as Panel : null;

            if (panelItem != null)
            {
                newCUIElement = Panels.Clone(panelItem.Tag as Panel, targetData, ref cAction);
                // Only panel sources are cloned, and the clone is added to the workspaces; any
                // other source returns null.
                addToWorkspaces(newCUIElement);
            }
            return newCUIElement;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return reOrderingItems(Panels, draggedElements, mouseOverTVItem, insertAfter);
        }
    }
}
