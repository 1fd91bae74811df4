/*
 * Supplies shared behavior for ribbon container nodes in the customization tree. GetRibbonControl
 * turns a live ribbon item found by id into a new configuration model of matching kind, converting
 * the button style or gallery display mode from the live item. ReOrderingNodes moves dragged
 * models inside the container's collection, then ReOrderNodes rebuilds the child nodes in the
 * collection's new order. moveTreeNodes moves items between ribbon rows in the model.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using EvnoTec.Windows.Ribbon;
    using WNConfig = EvnoTec.Windows;
    using EvnoTec.ZaldeLix.Ribbon;

    // Base class for ribbon container nodes in the CUI tree.
    //
    class RibbonContainerTVItem : CUIContainerTVItem
    {
        protected RibbonRoot Ribbon
        {
            get
            {
                // Assumes the CUI file and its menu group exist; if either is null, a
                // NullReferenceException is thrown.
                return CUIFile.MenuGroup.RibbonRoot;
            }
        }
        // Helper accessor variable for the "tag".
        //
        internal RibbonItem Item
        {
            get
            {
                return this.Tag as RibbonItem;
            }
        }

        protected RibbonContainerTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, string labelOrResourceId = null, bool isResourceId = false)
            : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }

        internal static RibbonItem GetRibbonControl(CustomizationElement parent, string id)
        {
            // Returns null when no live control has this id. Otherwise the tests below run in
            // order and the first matching branch decides the model type. A command button fails
            // the button test and falls through to the gallery test or to a plain RibbonControl.
            WNConfig.RibbonItem item = Internal.Windows.RibbonContent.GetRibbonControl(id, false);
            if(null == item)
            {
                return null;
            }

            if (item is WNConfig.RibbonToggleButton)
            {
                var rbItem = item as WNConfig.RibbonToggleButton;
                return (new RibbonToggleButton(parent) { ButtonStyle = ConvertRibbonButtonStyle(rbItem.ShowText, rbItem.Size) });
            }
            else if(item is EvnoTec.ZaldeLix.Ribbon.RibbonDataBoundDropDown)
            {
                var rbItem = item as EvnoTec.ZaldeLix.Ribbon.RibbonDataBoundDropDown;
                return (new RibbonDataBoundDropDown(parent) { ButtonStyle = ConvertRibbonButtonStyle(rbItem.ShowText, rbItem.Size) });
            }
            else if (!(item is EvnoTec.ZaldeLix.Ribbon.RibbonCommandButton) && item is WNConfig.RibbonButton)
            {
                var rbItem = item as WNConfig.RibbonButton;
                return (new RibbonButton(parent) { ButtonStyle = ConvertRibbonButtonStyle(rbItem.ShowText, rbItem.Size) });
            }
            else if (item is WNConfig.RibbonGallery)
            {
                var rbItem = item as WNConfig.RibbonGallery;
                return (new RibbonGalleryControl(parent) { DisplayMode = ConvertGalleryDisplayMode(rbItem.DisplayMode) });
            }
            else
            {
                return (new RibbonControl(parent));
            }
        }

        private static RibbonButtonStyle ConvertRibbonButtonStyle(bool bShowText, WNConfig.RibbonItemSize size)
        {
            // Only text shown at Standard size gives Large. Every other pair, including text
            // hidden at Standard size, gives SmallWithText.
            var buttonStyle = RibbonButtonStyle.SmallWithText;
            if (bShowText && WNConfig.RibbonItemSize.Standard == size)
            {
                buttonStyle = RibbonButtonStyle.Large;
            }
            else if (!bShowText && WNConfig.RibbonItemSize.Standard == size)
            {
                buttonStyle = RibbonButtonStyle.SmallWithText;
            }
            return buttonStyle;
        }

        public static GalleryDisplayMode ConvertGalleryDisplayMode(EvnoTec.Windows.GalleryDisplayMode mode)
        {
            switch (mode)
            {
                case EvnoTec.Windows.GalleryDisplayMode.MINI:
                    return GalleryDisplayMode.MINI;
                case EvnoTec.Windows.GalleryDisplayMode.TEXT_ONLY:
                    return GalleryDisplayMode.TEXT_ONLY;
                case EvnoTec.Windows.GalleryDisplayMode.ICON_AND_TEXT:
                    return GalleryDisplayMode.ICON_AND_TEXT;
                case EvnoTec.Windows.GalleryDisplayMode.MULTI_ROW:
                    return GalleryDisplayMode.MULTI_ROW;
                default:
                    return GalleryDisplayMode.MINI;
            }
        }

        protected ItemCollection ReOrderingNodes(System.Collections.CollectionBase container, System.Collections.ArrayList draggedItems, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            CUITVItem insertionItem = CUITVItem.getInsertionItem(mouseOverTVItem, insertAfter);
            // When the insertion point is itself one of the dragged models, nothing moves and the
            // current items are returned unchanged. A container of an unhandled collection type
            // returns null without reordering.
            if (insertionItem == null || !draggedItems.Contains(insertionItem.Tag))
            {
                if (container is MenuGroupItemsCollection)
                {
                    MenuGroupItemsCollection growable = container as MenuGroupItemsCollection;
                    growable.MoveItems(insertionItem?.Tag, draggedItems);
                }
                else if (container is RibbonItemCollection)
                {
                    RibbonItemCollection ribbonItems = container as RibbonItemCollection;
                    ribbonItems.MoveItems(insertionItem?.Tag, draggedItems);
                }
                else if (container is CustomizationCollection)
                {
                    CustomizationCollection cuiItems = container as CustomizationCollection;
                    cuiItems.MoveItems(insertionItem?.Tag, draggedItems);
                }
                else
                {
                    return null;
                }
                ReOrderNodes(container);
            }
            return this.Items;
        }

        protected void ReOrderNodes(System.Collections.CollectionBase container)
        {
            // Don't do ReOrderNodes when insert into RibbonSplitButtonTVItem or RibbonPanelSourceTVItem Node,
            // it will cause loss of dirty flag and lose of the command button.
            if ((this is RibbonSplitButtonTVItem || this is RibbonPanelSourceTVItem))
            {
                // need to refresh the child nodes
                reInitChildItems();
                return;
            }
            // The current child nodes are copied aside and matched back by tag in collection
            // order; for a collection [A, B] with nodes [B, A], the result is [A, B]. A node whose
            // tag is no longer in the collection is dropped, and a model without a node gets none.
            ArrayList treeItems = new ArrayList();
            treeItems.AddRange(this.Items);
            this.Items.Clear();

            foreach (Object o in container)
            {
                foreach (CUITVItem i in treeItems)
                {
                    if (i.Tag != null && i.Tag == o)
                    {
                        this.Items.Add(i);
                        break;
                    }
                }
            }
            treeItems.Clear();
        }

        public void moveTreeNodes(CUITVItem mouseOverTVItem, CUITVItem insertionItem, System.Collections.ArrayList treeViewItems)
        {
            // get the parent of the current item
            CUITVItem first_item = treeViewItems[0] as CUITVItem;
            // The source row is read from the first dragged item's parent, so every dragged item
            // is taken to come from that row, and the list must not be empty. Both the source and
            // this node must wrap a RibbonRow, or nothing moves.
            RibbonRow oldParent = first_item.Parent.Tag as RibbonRow;
            if (null == oldParent)
                return; // That's not ribbon panel row.

            // replace subpanels to its row panel
            RibbonRow newParent = this.Tag as RibbonRow;
            if (newParent == null)
                return; // That's not ribbon panel row.

            // move items in the tree
            foreach (CUITVItem item in treeViewItems)
            {
                RibbonItem ribbonItem = item.Tag as RibbonItem;
                if (ribbonItem == null) continue;

                // The item is removed first, so a move within the same row never holds it twice.
                // The index is then found from the insertion item's place in the row, so each
                // item goes in front of it after the earlier ones and the order is kept.
                oldParent.Items.Remove(ribbonItem);
                int index = newParent.Items.Count; // Insert to tail.
                // A missing insertion item, or one with Index -1, appends. For row [A, B, C] with
                // A dragged before C: removing A gives [B, C], C is found at 1, and inserting A
                // there gives [B, A, C].
                if ((insertionItem != null) && (-1 != insertionItem.Index))
                {
                    index = newParent.Items.IndexOf(insertionItem.Tag);
                }

                newParent.Items.Insert(index, ribbonItem);
            }
            newParent.SetIsModified(); // If this is not invoked, the child items are not saved.
        }
    }
}
