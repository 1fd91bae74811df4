/*
 * Shows a panel's slide-out break as a tree item with a localized label. Its remove handling
 * reports that nothing was removed, and only rows may be dropped beside it.
 */
using System.Text;
using System.Collections;
using System.Windows.Controls;
using EvnoTec.Customization.PlotConfigurations;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonPanelSlideoutSeparatorTVItem : RibbonContainerTVItem
    {
        #region Constructors

        public RibbonPanelSlideoutSeparatorTVItem(RibbonPanelBreak rowBreak,
            CustomizationSection custSection)
            : base(custSection, rowBreak,
                TreeViewItemType.PanelSeparator, TreeViewItemIconType.RibbonPanelSlideOut, null, false)
        {
            Header = LocalResources.GetString("ID_MENU0037");
        }
        #endregion

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements,
            CUITVItem mouseOverTVItem,
            bool insertAfter)
        {
            // Reordering over the break is always delegated to the parent rather than handled
            // here.
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        #region Context Menu
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0011", commandNewRibbonRow);
        }
        #endregion

        #region object model implementation
        /// <summary>
        /// Returning false reports that no element was removed.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            return false;
        }

        /// <summary>
        /// Only rows may be dropped next to the break, and only as siblings.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos
        {
            get;
            private set;
        } = new DropPermissionInfo[]{
            new DropPermissionInfo(typeof(RibbonRowTVItem), AllowedDropLocation.Brother)
        };
        #endregion

    }
}
