/*
 * Represents ribbon controls and data-bound drop-downs in the customization tree, each with its
 * model as the node's tag. When a model has no text, the constructors fill the label from the live
 * ribbon control with the same id and store it back into the model's Text. Later UpdateLabel
 * calls, which read only the model text, therefore show the same label. Removal detaches the model
 * from the container the parent node wraps.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System.Collections.Generic;
    using EvnoTec.Windows.Ribbon;
    using System.Windows.Controls;
    using EvnoTec.Windows.Interop;
    using EvnoTec.Windows;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Class that holds a control in the ribbon.
    /// </summary>
    class RibbonControlTVItem : RibbonItemContainerTVItem
    {
        // Helper accessor variable for the "tag".
        //
        internal RibbonControlBase Control
        {
            get
            {
                return this.Tag as RibbonControlBase;
            }
        }

        public RibbonControlTVItem(RibbonControlBase ribbonControl, CustomizationSection custSection) : base(custSection, ribbonControl, TreeViewItemType.RibbonItem, TreeViewItemIconType.RibbonControl, null, false)
        {
            // The live control is looked up by id first. If none is found, the id is mapped
            // through IdMapping and searched for with GetNonZeroDocQATControl instead.
            var ribbonItem = EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.GetRibbonControl(ribbonControl.Id, false);
            if(null == ribbonItem)
            {
                var id = EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.IdMapping(ribbonControl.Id);
                ribbonItem = EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.GetNonZeroDocQATControl(id);
            }

            // The label order is model text, then the live control's text, then its name. When the
            // model has no text and no live control is found, the header is left unset and the
            // model text stays empty.
            if (!string.IsNullOrEmpty(ribbonControl.Text))
            {
                this.Header = ribbonControl.Text;
            }
            else if (null != ribbonItem)
            {
                if(!string.IsNullOrEmpty(ribbonItem.Text))
                {
                    this.Header = ribbonItem.Text;
                }
                else
                {
                    this.Header = ribbonItem.Name;
                }
                // Writing the header back gives the model a text from then on, so the next
                // construction takes the first branch.
                ribbonControl.Text = this.Header.ToString();
            }
        }

        /// <summary>
        /// Base function to update tree view item label.
        /// </summary>
        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(this.Control?.Text);
        }

        /// <summary>
        /// Additional removing actions that need be derived from parent.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            // Only the model changes, and a missing container or control is skipped. True is
            // returned in every case, including the workspace toolbar parent, where nothing is
            // removed.
            if (this.Parent is RibbonRowTVItem)
            {
                var parent = this.Parent as RibbonRowTVItem;
                if (null != parent.Row && null != this.Control)
                    parent.Row.Items.Remove((RibbonItem)this.Control);
            }
            else if (this.Parent is RibbonSplitButtonTVItem)
            {
                var parent = this.Parent as RibbonSplitButtonTVItem;
                if (null != parent.SplitButton && null != this.Control)
                    parent.SplitButton.Items.Remove((RibbonItem)this.Control);
            }
            else if (this.Parent is WSQuickAccessToolbarTVItem)
            {
                // Because of potential command map conflicts, it's no editing in QAT.
            }
            else if (this.Parent is QATToolbarTVItem)
            {
                var parent = this.Parent as QATToolbarTVItem;
                QuickAccessToolbar qATToolbar = parent.QATToolbar;
                if (null != qATToolbar && null != this.Control)
                {
                    qATToolbar.RibbonItems.Remove((RibbonItem)this.Control);
                    qATToolbar.SetIsModified();
                    qATToolbar.FireModifiedEvent();
                }
            }
            return true;
        }

        /// <summary>
        /// Each entry lets a node of that type be dropped at the Brother location relative to a
        /// control node; eight node types are listed.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[]{
                new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonRowPanelTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonToggleButtonTVItem), AllowedDropLocation.Brother ),
                new DropPermissionInfo(typeof(RibbonDataBoundDropDownTVItem), AllowedDropLocation.Brother )
            };
    }

    /// <summary>
    /// Class that holds a control in the ribbon.
    /// </summary>
    class RibbonDataBoundDropDownTVItem : RibbonItemContainerTVItem
    {
        // Helper accessor variable for the "tag".
        //
        internal RibbonDataBoundDropDown DataBoundDropDown
        {
            get
            {
                return this.Tag as RibbonDataBoundDropDown;
            }
        }

        public RibbonDataBoundDropDownTVItem(RibbonDataBoundDropDown dataBoundDropDown, CustomizationSection custSection) : base(custSection, dataBoundDropDown, TreeViewItemType.RibbonItem, TreeViewItemIconType.RibbonControl, null, false)
        {
            // Unlike RibbonControlTVItem, there is no mapped fallback lookup, and the live
            // control's name is preferred over its text.
            var ribbonItem = Internal.Windows.RibbonContent.GetRibbonControl(dataBoundDropDown.Id, false);

            if (!string.IsNullOrEmpty(dataBoundDropDown.Text))
            {
                this.Header = dataBoundDropDown.Text;
            }
            else if (null != ribbonItem)
            {
                if (!string.IsNullOrEmpty(ribbonItem.Name))
                {
                    this.Header = ribbonItem.Name;
                }
                else
                {
                    this.Header = ribbonItem.Text;
                }
                // The chosen label is stored into the model's Text, which UpdateLabel reads later.
                dataBoundDropDown.Text = this.Header.ToString();
            }
        }

        /// <summary>
        /// Base function to update tree view item label.
        /// </summary>
        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(this.DataBoundDropDown?.Text);
        }

        /// <summary>
        /// Additional removing actions that need be derived from parent.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            // Only the model changes: the drop-down is taken out of the fold panel, row or split
            // button collection the parent wraps. Nothing is removed under the workspace toolbar,
            // and true is always returned.
            if (this.Parent is RibbonFoldPanelTVItem)
            {
                var parent = this.Parent as RibbonFoldPanelTVItem;
                if (null != parent.FoldPanel && null != this.DataBoundDropDown)
                    parent.FoldPanel.Items.Remove((RibbonItem)this.DataBoundDropDown);
            }
            if (this.Parent is RibbonRowTVItem)
            {
                var parent = this.Parent as RibbonRowTVItem;
                if (null != parent.Row && null != this.DataBoundDropDown)
                    parent.Row.Items.Remove((RibbonItem)this.DataBoundDropDown);
            }
            else if (this.Parent is RibbonSplitButtonTVItem)
            {
                var parent = this.Parent as RibbonSplitButtonTVItem;
                if (null != parent.SplitButton && null != this.DataBoundDropDown)
                    parent.SplitButton.Items.Remove((RibbonItem)this.DataBoundDropDown);
            }
            else if (this.Parent is WSQuickAccessToolbarTVItem)
            {
                // Because of potential command map conflicts, it's no editing in QAT.
            }
            return true;
        }
    }
}
