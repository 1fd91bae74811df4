/*
 * A separator on a dashboard panel row or panel flyout.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for a dashboard panel's ToolbarButton with separator.
    /// </summary>
    class PanelItemSeparatorTVItem : PanelItemTVItem
    {
        /// <summary>
        /// A separator is a ToolbarButton with a fixed "--" label instead of a command name.
        /// </summary>
        public PanelItemSeparatorTVItem(ToolbarButton toolbarButton, CustomizationSection custSection) :
            base(custSection, toolbarButton, TreeViewItemType.ToolBarItemSeparator, TreeViewItemIconType.Command, "--", false)
        {
        }
    }
}
