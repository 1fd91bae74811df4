/*
 * Shows one click group of tablet buttons and holds its ButtonItems as numbered child nodes.
 * Command-list drops and clones are done by the static helpers on MouseClickTVItem against this
 * node's ButtonGroup. A reorder changes the order of the ButtonItems and then rebuilds the
 * children, so the button numbers follow the new order.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletClickTVItem : CUIContainerTVItem
    {
        #region Properties
        public ButtonGroup ButtonGroup
        {
            get { return Tag as ButtonGroup; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The header text comes from the caller; btnGrp may be null, and then the node stays
        /// without children.
        /// </summary>
        public TabletClickTVItem(ButtonGroup btnGrp, string label, CustomizationSection custSection)
            : base(custSection, btnGrp, TreeViewItemType.TabletClick, TreeViewItemIconType.TabletButtons, label)
        {
        }

        internal override void initChildItems()
        {
            ButtonGroup buttonGroup = ButtonGroup;
            if (buttonGroup == null || buttonGroup.ButtonItems == null)
                return;

            // Numbering starts at 2: with three items the children read as buttons 2, 3 and 4.
            int btnIndex = 2;
            foreach (ButtonItem buttonItem in buttonGroup.ButtonItems)
            {
                // Each child takes the current number and then advances it, so the numbers follow
                // the collection's order.
                TabletButtonTVItem buttonTVItem = new TabletButtonTVItem(btnIndex++, buttonItem, CUIFile);
                Items.Add(buttonTVItem);
            }
        }
        #endregion

        #region implementation

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return MouseClickTVItem.buttonCommandListDrop(CUIFile, ButtonGroup, this, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return MouseClickTVItem.buttonClone(CUIFile, ButtonGroup, this, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            // Button nodes keep the number they were built with, so after the data is reordered
            // the whole child list is rebuilt to renumber it, and the rebuilt Items are returned.
            reOrderingItems(ButtonGroup.ButtonItems, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Only tablet buttons may be dropped here, and only as children of this group.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(TabletButtonTVItem), AllowedDropLocation.Child),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}
