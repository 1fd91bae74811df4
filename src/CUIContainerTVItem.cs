using System;
using EvnoTec.ZaldeLix.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The Node, which has child and can be drag/drop
    /// </summary>
    public abstract class CUIContainerTVItem : CUITVItem
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="custSection"></param>
        /// <param name="tag"></param>
        /// <param name="treeViewItemType"></param>
        /// <param name="iconType"></param>
        /// <param name="labelOrResourceId"></param>
        /// <param name="isResourceId"></param>
        protected CUIContainerTVItem(CustomizationSection custSection, Object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, String labelOrResourceId = null, Boolean isResourceId = false)
            : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }
        #endregion
    }
}
