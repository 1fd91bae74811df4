/*
 * A toolbar control on a dashboard panel row or panel flyout. Its label is a localized string
 * keyed by the control type.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for a dashboard panel's ToolbarControl
    /// </summary>
    internal class PanelControlTVItem : PanelItemTVItem
    {
        #region Properties
        internal ToolbarControl ToolbarControl
        {
            get { return Tag as ToolbarControl; }
        }
        #endregion

        #region Methods

        public PanelControlTVItem(ToolbarControl toolbarControl, CustomizationSection custSection)
            : base(custSection, toolbarControl, TreeViewItemType.ToolBarControlItem, TreeViewItemIconType.Command)
        {
            UpdateLabel();
        }

        /// <summary>
        /// The label is looked up from the resource named after the control type.
        /// </summary>
        internal override void UpdateLabel()
        {
            Header = LocalResources.GetString("IDS_" + ToolbarControl?.ControlType);
        }
        #endregion
    }
}
