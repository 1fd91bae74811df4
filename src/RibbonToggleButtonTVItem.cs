/*
 * Shows a ribbon toggle button as a leaf in the customization tree, labelled with the button's
 * text, and on removal detaches the button from whichever of four container kinds is its parent.
 */
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Windows;
using EvnoTec.ZaldeLix.Windows.Data;

namespace EvnoTec.ZaldeLix.Customization
{
    class RibbonToggleButtonTVItem : RibbonItemContainerTVItem
    {
        internal RibbonToggleButton Button
        {
            get { return Tag as RibbonToggleButton; }
        }

        public RibbonToggleButtonTVItem(RibbonToggleButton ribbonToggleButton, CustomizationSection custSection )
            : base(custSection,ribbonToggleButton, TreeViewItemType.RibbonItem, 
                    TreeViewItemIconType.Command,null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            // Button is null when Tag is not a RibbonToggleButton, and then null is passed on for
            // the header.
            Header = Util.ReplaceNewLineWithSpace(Button?.Text);
        }

        protected override bool OnRemoveElement()
        {
            // Parent types are tested in turn and only the first match removes the button. A
            // parent of any other type leaves the data untouched, yet true is still returned. A
            // QAT toolbar keeps its buttons in RibbonItems rather than Items.
            if (Parent is RibbonFoldPanelTVItem)
            {
                RibbonFoldPanelTVItem foldpanelTVItem = Parent as RibbonFoldPanelTVItem;
                if (foldpanelTVItem.FoldPanel != null && Button != null)
                {
                    foldpanelTVItem.FoldPanel.Items.Remove(Button);
                }
            }
            else if (Parent is RibbonRowTVItem)
            {
                RibbonRowTVItem rowTVItem = Parent as RibbonRowTVItem;
                if (rowTVItem.Row != null && Button != null)
                {
                    rowTVItem.Row.Items.Remove(Button);
                }
            }
            else if (Parent is RibbonSplitButtonTVItem)
            {
                RibbonSplitButtonTVItem splitButtonTVItem = Parent as RibbonSplitButtonTVItem;
                if (splitButtonTVItem.SplitButton != null && Button != null)
                {
                    splitButtonTVItem.SplitButton.Items.Remove(Button);
                }
            }
            else if (Parent is QATToolbarTVItem)
            {
                QATToolbarTVItem toolbarTVItem = Parent as QATToolbarTVItem;
                if (toolbarTVItem.QATToolbar != null && Button != null)
                {
                    toolbarTVItem.QATToolbar.RibbonItems.Remove(Button);
                }
            }
            return true;
        }
    }
}
