/*
 * A flyout on a dashboard panel row. The flyout names a tool panel of the file by alias; the node's
 * children are that tool panel's buttons, separators, controls and nested flyouts. Commands and
 * panel items dropped into it go into that tool panel.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for a ToolbarFlyout of a dashboard panel
    /// </summary>
    class PanelFlyoutTVItem : CUIContainerTVItem
    {
        internal ToolbarFlyout Flyout
        {
            get { return Tag as ToolbarFlyout; }
        }

        /// <summary>
        /// The tool panel the flyout shows, looked up by alias on every read; null when the file has
        /// none with that alias.
        /// </summary>
        internal ToolPanel ToolPanel
        {
            get
            {
                string alias = Flyout?.ToolbarReference;
                return alias == null ? null : CUIFile.MenuGroup.ToolPanels.FindToolPanelWithAlias(alias);
            }
        }

        public PanelFlyoutTVItem(ToolbarFlyout flyout, CustomizationSection custSection)
            : base(custSection, flyout, TreeViewItemType.Flyout, TreeViewItemIconType.ToolBarOrFlyout, null, false)
        {
            Header = flyout?.FlyoutName;
        }

        /// <summary>
        /// The tool panel whose items a panel row or panel flyout node shows; null for other nodes.
        /// </summary>
        internal static ToolPanel toolPanelOf(CUITVItem item)
        {
            if (item is PanelRowTVItem)
                return (item as PanelRowTVItem).ToolPanel;
            if (item is PanelFlyoutTVItem)
                return (item as PanelFlyoutTVItem).ToolPanel;
            return null;
        }

        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(Flyout?.FlyoutName);
        }

        internal override void initChildItems()
        {
            ToolPanel toolPanel = ToolPanel;
            if (toolPanel == null)
                return;

            foreach (ToolbarItemBase item in toolPanel.ToolbarItems)
            {
                ToolbarButton button = item as ToolbarButton;
                ToolbarControl control = item as ToolbarControl;
                ToolbarFlyout flyout = item as ToolbarFlyout;

                if (button != null)
                {
                    if (!button.IsRowBreak)
                        Items.Add(button.IsSeparator ? new PanelItemSeparatorTVItem(button, CUIFile) : new PanelItemTVItem(button, CUIFile) as CUITVItem);
                }
                else if (control != null)
                    Items.Add(new PanelControlTVItem(control, CUIFile));
                else if (flyout != null)
                {
                    PanelFlyoutTVItem flyoutTVItem = new PanelFlyoutTVItem(flyout, CUIFile);
                    flyout.IsCircular = false;
                    // Added before its children are built, so the check below can walk up
                    // through it.
                    Items.Add(flyoutTVItem);
                    if (!isCircularReference(flyoutTVItem))
                        flyoutTVItem.initChildItems();
                    else
                        flyout.IsCircular = true;
                }
            }
        }

        /// <summary>
        /// Whether the flyout node shows a tool panel that it or one of its ancestors already
        /// shows, which would expand forever.
        /// </summary>
        private static bool isCircularReference(PanelFlyoutTVItem flyoutTVItem)
        {
            ToolPanel toolPanel = flyoutTVItem.ToolPanel;
            for (CUITVItem item = flyoutTVItem.Parent; toolPanel != null && item != null; item = item.Parent)
            {
                if (item is PanelFlyoutTVItem && (item as PanelFlyoutTVItem).ToolPanel == toolPanel)
                    return true;
            }
            return false;
        }

        #region handle command drag/drop/cloning
        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {}

        /// <summary>
        /// A drop above or below this node goes to the row beside it; a drop on its middle is
        /// appended to the tool panel, and a drop passed on by a child lands above or below that
        /// child. A toolbar control entry makes a control, any other entry a button for a copy of
        /// its macro.
        /// </summary>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            if (mouseOverTVItem == this && overMode != MultiSelectTreeView.TVItemOverMode.Middle)
                return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);

            ToolPanel toolPanel = ToolPanel;
            if (toolPanel == null)
                return null;

            object insertionTag = mouseOverTVItem == this ? null : getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            // -1 appends.
            int insertIndex = insertionTag != null ? toolPanel.ToolbarItems.IndexOf(insertionTag as ToolbarItemBase) : -1;

            CustomizationElement newElement;
            if (commandListItem.Source == CommandList.ToolBarControl)
            {
                // Uid must name a ControlType, otherwise Enum.Parse throws.
                ControlType type = (ControlType)Enum.Parse(typeof(ControlType), commandListItem.Uid, false);
                newElement = new ToolbarControl(type, toolPanel, insertIndex);
            }
            else
            {
                MenuMacro menuMacro = cloneMenuMacro(CUIFile, commandListItem.MenuMacro);
                if (menuMacro == null)
                    return null;
                newElement = new ToolbarButton(menuMacro.ElementID, null, toolPanel, insertIndex);
            }
            reInitChildItems();
            return TreeView?.FindTreeViewItemByTag(newElement, Items);
        }

        /// <summary>
        /// Buttons, separators, controls and flyouts are copied into the tool panel, in front of
        /// the insertion point or at the end when dropped on this node.
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            ToolPanel toolPanel = ToolPanel;
            if (toolPanel == null || !(sourceItem is PanelItemTVItem || sourceItem is PanelFlyoutTVItem))
                return null;

            ToolbarItemBase targetData = mouseOverTVItem == this ? null :
                getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top) as ToolbarItemBase;
            return toolPanel.ToolbarItems.Clone(sourceItem.Tag as ToolbarItemBase, targetData);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Only drops over this flyout's own children reorder its tool panel; any other target
            // belongs to an ancestor.
            if (Items.Contains(mouseOverTVItem))
                return reOrderingItems(ToolPanel.ToolbarItems, draggedElements, mouseOverTVItem, insertAfter);
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        protected override void addContextMenuItems(ContextMenu cm)
        {
            // Insert Separator
            addEditContextMenuItem(cm, "ID_MENU0002", new RoutedEventHandler(insertPanelItemSeparator));
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void insertPanelItemSeparator(object sender, EventArgs e)
        {
            addPanelItemSeparator(this, LastItem);
        }

        protected override void setNewName(string name)
        {
            if (Flyout != null)
                Flyout.FlyoutName = name;
        }

        /// <summary>
        /// Removes the flyout from the tool panel of the row or flyout that holds it.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            ToolPanel parentPanel = toolPanelOf(Parent);
            if (parentPanel != null && Flyout != null && parentPanel.ToolbarItems.Contains(Flyout))
            {
                parentPanel.ToolbarItems.Remove(Flyout);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Panel items go into the flyout; other flyouts may also be dropped beside it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(PanelItemTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(PanelItemSeparatorTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(PanelControlTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(PanelFlyoutTVItem), AllowedDropLocation.BrotherAndChild)
        };
    }
}
