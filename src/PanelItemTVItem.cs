/*
 * A command button on a dashboard panel row or panel flyout, and the base of the panel separator
 * and panel control nodes. Drops, clones and reordering are done by the row or flyout that holds
 * it, on that node's tool panel.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for a ToolbarButton of a dashboard panel
    /// </summary>
    class PanelItemTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Null when the tag is not a ToolbarButton, as with a control item.
        /// </summary>
        internal ToolbarButton ToolbarButton
        {
            get { return Tag as ToolbarButton; }
        }

        /// <summary>
        /// Lets subclasses such as the separator item pass their own item type and fixed label.
        /// </summary>
        protected PanelItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType,
                                  TreeViewItemIconType iconType, string labelOrResourceId = null, bool isResourceId = false) :
            base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }

        public PanelItemTVItem(ToolbarButton toolbarButton, CustomizationSection custSection) :
            base(custSection, toolbarButton, TreeViewItemType.Panel, TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        /// <summary>
        /// A separator keeps its fixed label.
        /// </summary>
        internal override void UpdateLabel()
        {
            if (ToolbarButton != null && !ToolbarButton.IsSeparator)
                Header = Util.ReplaceNewLineWithSpace(ToolbarButton.Name);
        }

        /// <summary>
        /// Panels take toolbar controls as well as commands, so no dragged entry is refused here.
        /// </summary>
        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {}

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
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
        /// create TreeView context menu items; a flyout can only be inserted on a row.
        /// </summary>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            // Insert Separator
            addEditContextMenuItem(cm, "ID_MENU0002", new RoutedEventHandler(insertPanelItemSeparator));
            // Insert Flyout
            addContextMenuItem(cm, "ID_MENU0019", new RoutedEventHandler(insertNewFlyout), IsEditEnable && Parent is PanelRowTVItem);
            // Buttons take their name from the command, so rename is left out and no rename
            // handler is passed.
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void insertPanelItemSeparator(object sender, EventArgs e)
        {
            addPanelItemSeparator(Parent, this);
        }

        private void insertNewFlyout(object sender, EventArgs e)
        {
            addPanelFlyout(Parent, this)?.afterNew(false, true);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // use insert after instead of replace for panel items
            doPaste(sender, e, true);
        }

        /// <summary>
        /// remove the item from the tool panel of the row or flyout that holds it
        /// </summary>
        protected override bool OnRemoveElement()
        {
            ToolPanel toolPanel = PanelFlyoutTVItem.toolPanelOf(Parent);
            ToolbarItemBase item = Tag as ToolbarItemBase;
            if (toolPanel != null && item != null && toolPanel.ToolbarItems.Contains(item))
            {
                toolPanel.ToolbarItems.Remove(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Panel items accept drops only as siblings, never as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(PanelItemTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(PanelItemSeparatorTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(PanelControlTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(PanelFlyoutTVItem), AllowedDropLocation.Brother)
        };
    }
}
