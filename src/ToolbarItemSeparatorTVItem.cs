/*
 * Tree item for a toolbar button that is a separator, shown with the fixed label "--"; everything
 * else comes from ToolbarItemTVItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for ToolbarButton with separator.
    /// </summary>
    class ToolbarItemSeparatorTVItem : ToolbarItemTVItem
    {
        public ToolbarItemSeparatorTVItem(ToolbarButton toolbarButton, CustomizationSection custSection) :
            base(custSection, toolbarButton, TreeViewItemType.ToolBarItemSeparator, TreeViewItemIconType.Command, "--", false)
        {
        }
    }
}
