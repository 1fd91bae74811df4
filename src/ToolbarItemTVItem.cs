/*
 * Shows one entry of a toolbar or flyout in the customization tree. Most editing requests go
 * either to the parent tree item or to the static helpers in ToolbarTVItem. The containing toolbar
 * is taken from the parent item: its Tag when the parent is a toolbar item, or the toolbar it
 * references when the parent is a flyout item. Dashboard and ribbon controls are refused both
 * while dragging over the item and when pasting. DropPermissionInfos lists the item kinds that may
 * be dropped beside it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for ToolbarButton instance
    /// </summary>
    class ToolbarItemTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Null when Tag is not a ToolbarButton; UpdateLabel and OnRemoveElement check for that.
        /// </summary>
        internal ToolbarButton ToolbarButton
        {
            get
            {
                return Tag as ToolbarButton;
            }
        }



        /// <summary>
        /// Constructor for subclasses, which supply their own item type, icon and label. It does
        /// not call UpdateLabel, so the label given here stays.
        /// </summary>
        protected ToolbarItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType,
                                    TreeViewItemIconType iconType, string labelOrResourceId = null, bool isResourceId = false) :
            base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The label starts as null and is then taken from the button name.
        /// </summary>
        public ToolbarItemTVItem(ToolbarButton toolbarButton, CustomizationSection custSection) :
            base(custSection, toolbarButton, TreeViewItemType.ToolBar, TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            if (this.ToolbarButton != null)
                this.Header = Util.ReplaceNewLineWithSpace(ToolbarButton.Name);
        }

        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            // The command list is scanned only when the parent is a toolbar or flyout item and the
            // list is not empty. The first dashboard or ribbon control sets the effect to None and
            // stops the scan; otherwise the effect is left as passed in. Every other case uses the
            // base rule.
            if (Parent is AbstractToolbarTVItem && commandList != null && commandList.Count > 0)
            {
                foreach (CommandListItem item in commandList)
                {
                    if (item != null)
                    {
                        if (item.IsDashboardControl || item.IsRibbonControl)
                        {
                            effect = DragDropEffects.None;
                            break;
                        }
                    }
                }
            }
            else
                base.OnCommandListDragOver(commandList, ref effect);
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // The command is inserted into the containing toolbar with this item's parent as the
            // tree parent, so the new entry becomes a sibling of this item.
            Toolbar toolbar = Parent?.Tag as Toolbar;
            ToolbarFlyoutTVItem flyoutTVItem = this.Parent as ToolbarFlyoutTVItem;
            if (flyoutTVItem != null) toolbar = flyoutTVItem.Toolbar;
            return ToolbarTVItem.commandListDrop(CUIFile, toolbar,
                this.Parent, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Cloning and reordering are left to the parent, which owns the list this entry is in.
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// create TreeView context menu items
        /// </summary>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewToolbarItemSeparator));
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0019", new RoutedEventHandler(commandNewToolbarFlyout));
            // Unlike the toolbar and flyout items, this passes a null rename handler.
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandNewToolbarItemSeparator(object sender, EventArgs e)
        {
            // New entries are added to the parent after this item, as siblings.
            addToolbarItemSeparator(this.Parent, this);
        }

        private void commandNewToolbarFlyout(object sender, EventArgs e)
        {
            addToolbarFlyout(this.Parent, this);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // use insert after instead of replace for ToolbarItems
            doPaste(sender, e, true);
        }

        internal override bool IsPasteAllowed()
        {
            // Any copied dashboard or ribbon control blocks pasting; the base rule decides only if
            // none is found.
            foreach (object item in MainWindow.Instance.CopiedItems)
            {
                if (item != null && item is CommandListItem)
                {
                    CommandListItem cmdListItem = item as CommandListItem;
                    if (cmdListItem.IsDashboardControl || cmdListItem.IsRibbonControl)
                        return false;
                }
            }
            return base.IsPasteAllowed();
        }

        /// <summary>
        /// remove the item's EvnoTec.ZaldeLix.Customization object from parent
        /// </summary>
        protected override bool OnRemoveElement()
        {
            // The parent toolbar is found the same way as in ToolbarFlyoutTVItem: a flyout
            // parent's referenced toolbar replaces its Tag.
            Toolbar parent = this.Parent.Tag as Toolbar;
            ToolbarFlyoutTVItem parentFlyout = this.Parent as ToolbarFlyoutTVItem;
            if (parentFlyout != null) parent = parentFlyout.Toolbar;
            if (parent != null && this.Tag != null)
            {
                // Returns false and changes nothing if the button is not in that list.
                if (parent.ToolbarItems.Contains(this.ToolbarButton))
                {
                    parent.ToolbarItems.Remove(this.ToolbarButton);
                    return true;
                }
                else return false;
            }
            return false;
        }

        /// <summary>
        /// Sibling drops are allowed for entries, separators, controls, toolbars, flyouts and
        /// menus. When the parent is a toolbar item, a dropped toolbar or menu goes through
        /// toolbarClone and becomes a new flyout there.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(ToolbarItemTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(ToolbarItemSeparatorTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(ToolbarControlTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(ToolbarFlyoutTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Brother)
        };

    }
}
