/*
 * Base for tree items that wrap one ribbon element inside a row, fold panel, split button or quick
 * access toolbar. Its static factory maps a model element to the matching tree item type, and the
 * other tree items here build their children through it. A command dropped on such an item is
 * routed to the drop logic of its parent container, chosen by the parent's tag. The context menu
 * adds toolbar commands when the item sits in a quick access toolbar, either directly or through a
 * split button.
 */
using System;
using System.Collections;
using System.Windows.Controls;
using EvnoTec.Customization.PlotConfigurations;

namespace EvnoTec.ZaldeLix.Customization
{
    internal abstract class RibbonItemContainerTVItem : RibbonContainerTVItem
    {
        #region Constructors

        public RibbonItemContainerTVItem(CustomizationSection custSection,
            object tag,
            TreeViewItemType treeViewItemType,
            TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }
        #endregion


        #region Object Model Implementation
        /// <summary>
        /// Returns null for a non-ribbon tag, an element hidden in the editor, or an unmatched
        /// type, so callers must check for null.
        /// </summary>
        internal static RibbonContainerTVItem Create(CustomizationSection custSection, object tag)
        {
            RibbonItem item = tag as RibbonItem;

            if (item== null)
            {
                return null;
            }
            if (item.IsHiddenInEditor)
            {
                return null;
            }

            RibbonContainerTVItem treeViewItem = null;
            // Checks run in order and the first match wins, so an element that passes several
            // checks gets the earliest wrapper. RibbonControlBase serves as the fallback for
            // controls not matched above it.
            if (tag is RibbonSplitButton)
            {
                treeViewItem = new RibbonSplitButtonTVItem(tag as RibbonSplitButton, custSection);
            }
            else if (tag is RibbonCommandButton)
            {
                treeViewItem = new RibbonCommandButtonTVItem(tag as RibbonCommandButton, custSection);
            }
            else if (tag is RibbonButton)
            {
                treeViewItem = new RibbonButtonTVItem(tag as RibbonButton, custSection);
            }
            else if (tag is RibbonToggleButton)
            {
                treeViewItem = new RibbonToggleButtonTVItem(tag as RibbonToggleButton, custSection);
            }
            else if (tag is RibbonDataBoundDropDown)
            {
                treeViewItem = new RibbonDataBoundDropDownTVItem(tag as RibbonDataBoundDropDown, custSection);
            }
            else if (tag is RibbonControlBase)
            {
                treeViewItem = new RibbonControlTVItem(tag as RibbonControlBase, custSection);
            }
            else if (tag is RibbonSeparator)
            {
                treeViewItem = new RibbonItemSeparatorTVItem(tag as RibbonSeparator, custSection);
            }
            else if (tag is RibbonFoldPanel)
            {
                treeViewItem = new RibbonFoldPanelTVItem(tag as RibbonFoldPanel, custSection);
            }
            else if (tag is RibbonRowPanel)
            {
                treeViewItem = new RibbonRowPanelTVItem(tag as RibbonRowPanel, custSection);
            }
            else if (tag is RibbonRow)
            {
                treeViewItem = new RibbonRowTVItem(tag as RibbonRow, custSection);
            }
            else
            {
                // invalid itemType, ignore it.
            }
           return treeViewItem;
        }

        /// <summary>
        /// Returns the created tree item, or null in four cases: the command is neither a menu
        /// macro nor a ribbon control, there is no parent, the parent's tag matches no case, or the
        /// parent's drop logic declines.
        /// </summary>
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
            object parentTag = Parent?.Tag;
            CUITVItem newItem = null;
            // The fold panel case must come first because a fold panel is itself a ribbon item.
            // Without it, the panel would take the row's drop logic and skip the fold panel's type
            // filter and style reset.
            if (parentTag is RibbonFoldPanel)
            {
                newItem = RibbonFoldPanelTVItem.CommandListDrop(CUIFile, parentTag as RibbonItem, Parent, commandListItem, mouseOverTVItem, overMode,
                                   macroCloneAction);
            }
            else if (parentTag is RibbonItem)
            {
                newItem = RibbonRowTVItem.CommandListDrop(CUIFile, parentTag as RibbonItem, Parent, commandListItem, mouseOverTVItem, overMode,
                                   macroCloneAction);
            }
            else if (parentTag is WorkspaceQuickAccessToolbar)
            {
                // A workspace toolbar entry holds only a toolbar id, so the actual toolbar is
                // looked up in the customization file first.
                WorkspaceQuickAccessToolbar wsQAT = parentTag as WorkspaceQuickAccessToolbar;
                QuickAccessToolbar qAT = CUIFile.getQuickAccessToolbar(wsQAT.ToolbarId);

                newItem = QATToolbarTVItem.commandListDrop(CUIFile, qAT, Parent, commandListItem, mouseOverTVItem, overMode,
                    macroCloneAction);
            }
            else if (parentTag is QuickAccessToolbar)
            {
                QuickAccessToolbar qAT = parentTag as QuickAccessToolbar;
                newItem = QATToolbarTVItem.commandListDrop(CUIFile, qAT, Parent, commandListItem, mouseOverTVItem, overMode,
                                   macroCloneAction);
            }

            return newItem;
        } // CommandListDrop

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements,
                                                           CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // When hovering over another item of the same type, the parent handles the reorder;
            // otherwise the base class does.
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            return base.OnReorderingItems(draggedElements, mouseOverTVItem, insertAfter);
        }

        #endregion
        #region Context Menu
        protected override void addContextMenuItems(ContextMenu cm)
        {
            bool isParentQATToolbar = (Parent is QATToolbarTVItem);
            bool isParentRowTVItem = (Parent is RibbonRowTVItem);
            // An item inside a split button counts as a toolbar item when that split button's
            // parent is a quick access toolbar.
            if (!isParentQATToolbar && (Parent is RibbonSplitButtonTVItem))
            {
                RibbonSplitButtonTVItem splitbuttonTVItem = Parent as RibbonSplitButtonTVItem;
                if (splitbuttonTVItem != null)
                {
                    isParentQATToolbar = (splitbuttonTVItem.Parent is QATToolbarTVItem);
                }
            }

            if (isParentQATToolbar)
            {
                addEditContextMenuItem(cm, "ID_MENU0001", commandNewQATToolbarItemSeparator);
                addEditContextMenuItem(cm, "ID_MENU0007", commandNewQATToolbar);
                addEditContextMenuItem(cm, "ID_MENU0008", commandNewQATToolbarFlyout);
            }

            addContextMenuRenameRemove(cm, null, commandRemove, true, true);
            addContextMenuItemSeparator(cm);
            // Duplicate is offered only for items directly under a row. Paste needs both an
            // allowed clipboard and editing enabled.
            if (isParentRowTVItem)
            {
                addContextMenuItem(cm, "ID_CUI3410", commandDuplicate, IsEditEnable);
            }
            addContextMenuItem(cm, "ID_CUI3110", commandCopy, true);
            addContextMenuItem(cm, "ID_CUI3173", commandPaste, IsPasteAllowed() && IsEditEnable);
        }

        private void commandNewQATToolbarItemSeparator(object sender, EventArgs e)
        {
            addQATToolbarItemSeparator(this, this);
        }
        #endregion

    }
}
