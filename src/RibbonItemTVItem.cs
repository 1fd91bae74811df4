/*
 * Base for ribbon tree items. It gives subclasses access to the ribbon root of the customization
 * file's menu group. The constructor only forwards its arguments, with no label and no resource id
 * by default.
 */
using Win = System.Windows;



namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonItemTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Read through the menu group on each access rather than cached.
        /// </summary>
        protected RibbonRoot Ribbon
        {
            get
            {
                return CUIFile.MenuGroup.RibbonRoot;
            }
        }
        protected RibbonItemTVItem(CustomizationSection cuiFile, object tag,
                                    TreeViewItemType itemType,
                                    TreeViewItemIconType imageIndex,
            string labelOrResourceId = null, bool isResourceId = false)
            : base(cuiFile, tag, itemType, imageIndex, labelOrResourceId, isResourceId)
        {
        }
    }
}
