/*
 * Represents a ribbon command button in the customization tree, with the button model held as the
 * node's tag. The label comes from the button's display name or its macro's name. Removal takes
 * the button out of the row, fold panel, split button or Quick Access Toolbar model the parent
 * wraps, and marks toolbars modified. Paste under a split button is limited to command buttons,
 * and DropPermissionInfos lists the node types that may be dropped beside it.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System.Collections.Generic;
    using EvnoTec.Windows.Ribbon;
    using System.Windows.Controls;
    using EvnoTec.Windows.Interop;
    using EvnoTec.Windows;
    using System;
    using System.Linq;
    using System.Windows;
    using EvnoTec.ZaldeLix.Internal.Windows;

    /// <summary>
    /// Class that holds a button in the ribbon.
    /// </summary>
    class RibbonCommandButtonTVItem : RibbonItemContainerTVItem
    {
        // Helper accessor variable for the "tag".
        //
        internal RibbonCommandButton Button
        {
            get
            {
                return this.Tag as RibbonCommandButton;
            }
        }

        public RibbonCommandButtonTVItem(RibbonCommandButton ribbonButton, CustomizationSection custSection) : base(custSection, ribbonButton, TreeViewItemType.RibbonItem, TreeViewItemIconType.Command, null, false)
        {
            this.UpdateLabel();
        }

        /// <summary>
        /// Base function to update tree view item label.
        /// </summary>
        internal override void UpdateLabel()
        {
            // DisplayName wins over the macro name. When the button is null, or has neither, the
            // header keeps its previous value.
            if (null != Button)
            {
                if (!string.IsNullOrEmpty(this.Button.DisplayName))
                {
                    this.Header = Util.ReplaceNewLineWithSpace(this.Button.DisplayName);
                }
                else if (null != this.Button.MenuMacroReference)
                {
                    this.Header = Util.ReplaceNewLineWithSpace(this.Button.MenuMacroReference.macro.Name);
                }
            }
        }

        override protected void addContextMenuItems(ContextMenu cm)
        {
            var bInQAT = this.Parent is QATToolbarTVItem;
            if (!bInQAT && this.Parent is RibbonSplitButtonTVItem)
            {
                var tempParent = this.Parent as RibbonSplitButtonTVItem;
                if (null != tempParent) // it might be in QATToolbar
                {
                    bInQAT = tempParent.Parent is QATToolbarTVItem;
                }
            }

            this.addContextMenuRenameRemove(cm, null, this.commandRemove, true, true);
            this.addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            this.doPaste(sender, e, true);
        }

        /// <summary>
        /// Under a split button, paste needs every copied entry to be a command button node, at
        /// least one to be present, and the item to be editable; a command list entry met first
        /// hands the decision to the base rule. For copies [button, button] the count is 2 of 2 and
        /// paste is allowed. For [button, separator] the scan stops at the separator with 1 of 2,
        /// so paste is refused. For [button, command list item] the base rule decides.
        /// </summary>
        internal override bool IsPasteAllowed()
        {
            if (this.Parent is RibbonSplitButtonTVItem)
            {
                // Check how many copied items are the same type of this item
                int countOfCopied = MainWindow.Instance.CopiedItems.Count;
                int countOfTheSameType = 0;
                bool bContainsCommandListItem = false;
                foreach (object copiedItem in MainWindow.Instance.CopiedItems)
                {
                    // Null entries count as matching, so they neither stop the scan nor block the
                    // paste.
                    if (null == copiedItem)
                    {
                        ++countOfTheSameType;
                        continue;
                    }

                    // Drop could come from command list.
                    if (copiedItem is CommandListItem)
                    {
                        bContainsCommandListItem = true;
                        break;
                    }

                    Type typeOfCopiedItem = copiedItem.GetType();
                    if (typeof(RibbonCommandButtonTVItem) == typeOfCopiedItem)
                    {
                        ++countOfTheSameType;
                    }
                    else
                    {
                        // The first entry of another type ends the scan. A command list entry
                        // after it is never seen, and the count stays short of the total.
                        break;
                    }
                }

                if (bContainsCommandListItem)
                {
                    return base.IsPasteAllowed();
                }
                else
                {
                    return 0 < countOfTheSameType && countOfTheSameType == countOfCopied && this.IsEditEnable;
                }
            }
            return base.IsPasteAllowed();
        }

        protected override bool OnRemoveElement()
        {
            if (this.Parent is RibbonRowTVItem)
            {
                var parent = this.Parent as RibbonRowTVItem;
                if (null != parent.Row && null != this.Button)
                    parent.Row.Items.Remove(this.Button);
            }
            else if (this.Parent is RibbonFoldPanelTVItem)
            {
                var parent = this.Parent as RibbonFoldPanelTVItem;
                if (null != this.Button)
                    parent.FoldPanel.Items.Remove((RibbonItem)this.Button);
            }
            else if (this.Parent is RibbonSplitButtonTVItem)
            {
                var parent = this.Parent as RibbonSplitButtonTVItem;
                if (null != parent.SplitButton && null != this.Button)
                    parent.SplitButton.Items.Remove(this.Button);
            }
            else if (this.Parent is WSQuickAccessToolbarTVItem)
            {
                var parent = this.Parent as WSQuickAccessToolbarTVItem;
                // The workspace toolbar node supplies its toolbar through GetQATToolbar rather
                // than a property. Both toolbar branches mark the toolbar modified and fire its
                // modified event after the removal, which the row, fold panel and split button
                // branches do not.
                QuickAccessToolbar qATToolbar = parent.GetQATToolbar();
                if (null != qATToolbar && null != this.Button)
                {
                    qATToolbar.RibbonItems.Remove(this.Button);
                    qATToolbar.SetIsModified();
                    qATToolbar.FireModifiedEvent();
                }
            }
            else if (this.Parent is QATToolbarTVItem)
            {
                var parent = this.Parent as QATToolbarTVItem;
                QuickAccessToolbar qATToolbar = parent.QATToolbar;
                if (null != qATToolbar && null != this.Button)
                {
                    qATToolbar.RibbonItems.Remove(this.Button);
                    qATToolbar.SetIsModified();
                    qATToolbar.FireModifiedEvent();
                }
            }
            return true;
        }

        /// <summary>
        /// Each entry lets a node of the given type be dropped at the Brother location relative to
        /// this node.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[]{
                new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonRowPanelTVItem), AllowedDropLocation.Brother )

            };
    }

}
