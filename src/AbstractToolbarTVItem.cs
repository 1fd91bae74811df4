/*
 * Restricts what toolbar nodes in the customization tree accept. Drags and pastes that carry a
 * dashboard or ribbon control are refused, and everything else is left to the base container
 * rules. A static table lists which node types may be dropped onto a toolbar node, and whether
 * only as a child or also as a sibling.
 */
using System;
using System.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// This is the AbstractToolbarTVItem, which represents the general toolbar.
    /// </summary>
    internal class AbstractToolbarTVItem : CUIContainerTVItem
    {
        #region Constructor
        /// <summary>
        /// The constructor for the AbstractToolbarTVItem
        /// </summary>
        /// <param name="custSection"></param>
        /// <param name="tag"></param>
        /// <param name="treeViewItemType"></param>
        /// <param name="iconType"></param>
        /// <param name="labelOrResourceId"></param>
        /// <param name="isResourceId"></param>
        protected AbstractToolbarTVItem(CustomizationSection custSection, Object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, String labelOrResourceId, Boolean isResourceId)
            : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }
        #endregion

        #region OnCommandListDragOver
        /// <summary>
        /// Leaves effect as the caller set it unless some dragged item is a dashboard or ribbon
        /// control; the first such item sets None and ends the scan. A null or empty list also
        /// leaves effect unchanged.
        /// </summary>
        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            if (commandList is null || commandList.Count <= 0)
            {
                return;
            }
            // Null entries are skipped, so a list holding only nulls is accepted.
            foreach (CommandListItem cmdItem in commandList)
            {
                if (cmdItem is not null)
                {
                    if (cmdItem.IsDashboardControl || cmdItem.IsRibbonControl)
                    {
                        //can't drag "Control" command to this item.
                        effect = DragDropEffects.None;
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Checks the main window's copied items before the base rule. The null-conditional makes a
        /// missing main window and a missing copy list both refuse the paste.
        /// </summary>
        internal override Boolean IsPasteAllowed()
        {
            if (MainWindow.Instance?.CopiedItems is null)
            {
                return false;
            }
            // Items that are not CommandListItem are ignored here; only command items can block
            // the paste.
            foreach (var item in MainWindow.Instance.CopiedItems)
            {
                if (item is not null && item is CommandListItem)
                {
                    var cmdListItem = item as CommandListItem;
                    if (cmdListItem.IsDashboardControl || cmdListItem.IsRibbonControl)
                    {
                        return false;
                    }
                }
            }
            // Reached only when no copied command item is a control, so the base class makes the
            // final decision.
            return base.IsPasteAllowed();
        }

        #region Protected Members

        /// <summary>
        /// The drop rule array for all toolbar items.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[] {
            new DropPermissionInfo(typeof(ToolbarItemTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(ToolbarItemSeparatorTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(ToolbarControlTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.BrotherAndChild),
            new DropPermissionInfo(typeof(ToolbarFlyoutTVItem), AllowedDropLocation.BrotherAndChild),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.BrotherAndChild) };

        #endregion
    }
}
