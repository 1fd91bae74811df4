/*
 * Ties a ribbon button model, held as the node's tag, to its tree node. The label is the button
 * text with line breaks turned into spaces. Removal detaches the button from the fold panel, row,
 * split button or Quick Access Toolbar model that the parent node wraps.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System.Collections.Generic;
    using EvnoTec.Windows.Ribbon;
    using System.Windows.Controls;
    using EvnoTec.Windows.Interop;
    using EvnoTec.Windows;
    using System.Windows;

    /// <summary>
    /// Class that holds a button in the ribbon.
    /// </summary>
    class RibbonButtonTVItem : RibbonItemContainerTVItem
    {
        // Helper accessor variable for the "tag".
        //
        internal RibbonButton Button
        {
            get
            {
                return this.Tag as RibbonButton;
            }
        }

        public RibbonButtonTVItem(RibbonButton ribbonButton, CustomizationSection custSection) : base(custSection, ribbonButton, TreeViewItemType.RibbonItem, TreeViewItemIconType.Command, null, false)
        {
            // The label is set once here from the tag, so later text changes need another
            // UpdateLabel call.
            this.UpdateLabel();
        }

        /// <summary>
        /// Base function to update tree view item label.
        /// </summary>
        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(this.Button?.Text);
        }

        /// <summary>
        /// Works on the model only. The button is taken out of the collection of whichever
        /// container the parent node wraps, and nothing is removed when that container or the
        /// button is null. It reports true in every case.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            if (this.Parent is RibbonFoldPanelTVItem)
            {
                var parent = this.Parent as RibbonFoldPanelTVItem;
                if (null != parent.FoldPanel && null != this.Button)
                    parent.FoldPanel.Items.Remove((RibbonItem)this.Button);
            }

            if (this.Parent is RibbonRowTVItem)
            {
                var parent = this.Parent as RibbonRowTVItem;
                if (null != parent.Row && null != this.Button)
                    parent.Row.Items.Remove(this.Button);
            }
            else if (this.Parent is RibbonSplitButtonTVItem)
            {
                var parent = this.Parent as RibbonSplitButtonTVItem;
                if (null != parent.SplitButton && null != this.Button)
                    parent.SplitButton.Items.Remove(this.Button);
            }
            else if (this.Parent is QATToolbarTVItem)
            {
                var parent = this.Parent as QATToolbarTVItem;
                if (null != parent.QATToolbar && null != this.Button)
                    parent.QATToolbar.RibbonItems.Remove(this.Button);
            }
            return true;
        }
    }
}
