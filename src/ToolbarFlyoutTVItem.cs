/*
 * Shows a toolbar flyout in the customization tree. The flyout names a toolbar only by menu group
 * and alias, so that toolbar is looked up again on every access instead of being stored. Child
 * items are built from the referenced toolbar's items by the static helpers in ToolbarTVItem. The
 * constructor subscribes to that toolbar's Modified event so the children are rebuilt, reusing
 * existing tree items, whenever it changes. Drops, clones and reorders inside the flyout edit the
 * referenced toolbar's item list, while removal edits the list of the toolbar that contains the
 * flyout.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for ToolbarFlyout instance
    /// </summary>
    class ToolbarFlyoutTVItem : AbstractToolbarTVItem
    {
        /// <summary>
        /// Resolves the referenced toolbar. If the flyout's menu group is this item's own section,
        /// the alias is searched in that section's toolbars. Otherwise the section is found by
        /// group name, and the result is null if that section is not found. The constructor,
        /// ToolbarModified and initChildItems check for null before using it.
        /// </summary>
        internal Toolbar Toolbar
        {
            get
            {
                ToolbarFlyout flyout = Tag as ToolbarFlyout;
                if (flyout.MenuGroup == CUIFile.MenuGroupName)
                {
                    return CUIFile.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.UnqualifiedAlias);
                }
                else
                {
                    return getCustSectionByGroupName(flyout.MenuGroup)?.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.UnqualifiedAlias);
                }
            }
        }

        /// <summary>
        /// Section owning the referenced toolbar, found by the flyout's menu group name. It is
        /// passed as the section for rebuilt children, so they belong to the toolbar's own section
        /// rather than necessarily to this item's.
        /// </summary>
        internal CustomizationSection ToolbarCUIFile
        {
            get
            {
                ToolbarFlyout flyout = Tag as ToolbarFlyout;
                return getCustSectionByGroupName(flyout.MenuGroup);
            }
        }

        /// <summary>
        /// The base receives no label, so the header is set from the flyout name below.
        /// </summary>
        public ToolbarFlyoutTVItem(ToolbarFlyout toolbarFlyout, CustomizationSection custSection) :
            base(custSection, toolbarFlyout, TreeViewItemType.Flyout, TreeViewItemIconType.ToolBarOrFlyout, null, false)
        {
            // The raw name is used here; UpdateLabel later replaces any new lines with spaces.
            this.Header = toolbarFlyout.FlyoutName;

            // add toolbar edit event handle
            if (this.Toolbar != null)
                this.Toolbar.Modified += new EventHandler(ToolbarModified);
        }

        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(((ToolbarFlyout)this.Tag).FlyoutName);
        }

        #region Toolbar Modified Event Handler
        /// <summary>
        /// When toolbar is changed
        /// </summary>
        /// <param name="sender">ToolbarButton</param>
        /// <param name="e"></param>
        private void ToolbarModified(object sender, EventArgs e)
        {
            // Rebuilds with reuse, so child tree items whose Tag is still in the toolbar are kept
            // instead of being recreated.
            if (this.Toolbar != null)
                ToolbarTVItem.reInitToolbarItems(this.Toolbar, ToolbarCUIFile, this, true);
        }
        #endregion

        #region Sub-classable methods
        internal override void initChildItems()
        {
            // First build without reuse; a flyout whose toolbar cannot be resolved gets no
            // children.
            if (this.Toolbar != null)
                ToolbarTVItem.reInitToolbarItems(this.Toolbar, ToolbarCUIFile, this, false);
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A Middle drop on a flyout at Index 0 is handed to the parent as a Bottom drop
            // relative to this flyout. Every other drop inserts the command into the referenced
            // toolbar, with this flyout as the tree parent.
            if (this.Index == 0 && overMode == MultiSelectTreeView.TVItemOverMode.Middle)
                return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, MultiSelectTreeView.TVItemOverMode.Bottom,
                    macroCloneAction);
            else
                return ToolbarTVItem.commandListDrop(CUIFile, this.Toolbar, this, commandListItem,
                    mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Clones go into the referenced toolbar, not into the toolbar that contains this
            // flyout.
            return ToolbarTVItem.toolbarClone(CUIFile, this.Toolbar, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // This flyout's toolbar list is reordered only when the target is one of its direct
            // children; any other target is passed up to the parent.
            if (this.Items.Contains(mouseOverTVItem))
                return reOrderingItems(this.Toolbar.ToolbarItems, draggedElements, mouseOverTVItem, insertAfter);
            else
                // need pass mouseOverTVItem to parent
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
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove),
                false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandNewToolbarItemSeparator(object sender, EventArgs e)
        {
            // New separators and flyouts are added inside this flyout, after its last child.
            addToolbarItemSeparator(this, LastItem);
        }

        private void commandNewToolbarFlyout(object sender, EventArgs e)
        {
            addToolbarFlyout(this, LastItem);
        }

        /// <summary>
        /// set the name of the item's EvnoTec.ZaldeLix.Customization object
        /// </summary>
        protected override void setNewName(string name)
        {
            // Only the flyout's display name changes; the referenced toolbar keeps its own name.
            ToolbarFlyout tbFlyout = this.Tag as ToolbarFlyout;
            if (tbFlyout != null)
                tbFlyout.FlyoutName = name;
        }

        /// <summary>
        /// remove the item's EvnoTec.ZaldeLix.Customization object from parent
        /// </summary>
        protected override bool OnRemoveElement()
        {
            // When the parent is a toolbar item, its Tag is the containing toolbar. When the
            // parent is another flyout, its Tag is a ToolbarFlyout, so the toolbar that flyout
            // references is used instead.
            Toolbar parent = this.Parent.Tag as Toolbar;
            ToolbarFlyoutTVItem parentFlyout = this.Parent as ToolbarFlyoutTVItem;
            if (parentFlyout != null) parent = parentFlyout.Toolbar;
            // Returns false and changes nothing if this flyout is not in that list.
            if (parent != null && parent.ToolbarItems.Contains(this.Tag as ToolbarFlyout))
            {
                parent.ToolbarItems.Remove(this.Tag as ToolbarFlyout);
                return true;
            }
            else return false;
        }

        #endregion
    }
}
