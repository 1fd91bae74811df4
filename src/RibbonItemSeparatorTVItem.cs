/*
 * Represents a separator inside a ribbon row, split button or quick access toolbar as a tree item
 * labelled "--". Commands dropped on it are handed to the row drop logic, with its parent as the
 * container. Removing it deletes the separator from the model list of whichever of those parents
 * holds it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using EvnoTec.Customization.PlotConfigurations;
using ZcUtil;
using Win = System.Windows;


namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonItemSeparatorTVItem : RibbonItemContainerTVItem
    {
        internal RibbonSeparator Separator
        {
            get
            {
                return this.Tag as RibbonSeparator;
            }
        }
        #region Constructors
        public RibbonItemSeparatorTVItem(RibbonSeparator rs,
            CustomizationSection custSection)
            : base(custSection, rs,
                TreeViewItemType.RibbonItemSeparator, TreeViewItemIconType.Command, "--", false)
        {
            Header = "--";    // hard-coded label
        }

        #endregion

        #region ObjectModel
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, 
            CUITVItem mouseOverTVItem, 
            MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction)
        {
            // only accept menu macro and ribbon control
            if (!commandListItem.IsMenuMacro && !commandListItem.IsRibbonControl)
            {
                return null;
            }

            // Parent is used without a null check, so this expects the separator to sit under a
            // parent item. The row drop logic receives the parent, not the separator, as the
            // container.
            return RibbonRowTVItem.CommandListDrop(CUIFile, Parent.Tag as RibbonItem, Parent, commandListItem, mouseOverTVItem, overMode,
                                macroCloneAction);
        }

        #endregion
        #region Context Menu

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addContextMenuRenameRemove(cm, null, commandRemove, false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);           
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            // Uses different arguments from the fold panel's removal call.
            TreeView.RemoveSelectedTVItems(false, false);
        }

        /// <summary>
        /// Removes the separator from the model list that matches the parent's kind. Other parents,
        /// or a missing list or separator, leave the model unchanged. The method returns true
        /// either way.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            
            if (Parent is RibbonRowTVItem)
            {
                RibbonRowTVItem row = Parent as RibbonRowTVItem;
                if (row.Row != null && Separator != null)
                {
                    row.Row.Items.Remove(Separator);
                }
            }
            else if (Parent is RibbonSplitButtonTVItem)
            {
                RibbonSplitButtonTVItem row = Parent as RibbonSplitButtonTVItem;
                if (row.SplitButton != null && Separator != null)
                {
                    row.SplitButton.Items.Remove(Separator);
                }
            }
            else if(Parent is QATToolbarTVItem)
            {
                QATToolbarTVItem qat = Parent as QATToolbarTVItem;
                if(qat.QATToolbar!=null && qat.QATToolbar.RibbonItems!=null && Separator!=null)
                {
                    qat.QATToolbar.RibbonItems.Remove(Separator);
                }
            }
            return true;
            }
        #endregion

        /// <summary>
        /// Each listed tree item type may be dropped beside the separator as a sibling, but none
        /// may be dropped into it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos
        {
            get;
            private set;
        } = new DropPermissionInfo[]{
            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonRowPanelTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonToggleButtonTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonDataBoundDropDownTVItem), AllowedDropLocation.Brother)

        };
    }
}
