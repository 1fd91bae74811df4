/*
 * A separator line of a menu or submenu.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for PopMenuItem with separator.
    /// </summary>
    class MenuItemSeparatorTVItem : MenuItemTVItem
    {
        /// <summary>
        /// A separator is a PopMenuItem with a fixed "--" label instead of a command name.
        /// </summary>
        public MenuItemSeparatorTVItem(PopMenuItem popMenuItem, CustomizationSection custSection) :
            base(custSection, popMenuItem, TreeViewItemType.Menu, TreeViewItemIconType.Command, "--", false)
        {
        }
    }
}
