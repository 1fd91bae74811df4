/*
 * The "Mouse Buttons" node. The tree view adds its children, one click node per button group
 * (click, Shift+click, Ctrl+click, Ctrl+Shift+click and the named custom groups).
 */
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class MouseButtonsTVItem : CUIContainerTVItem
    {
        #region Methods

        public MouseButtonsTVItem(ButtonGroupCollection buttonGroups, CustomizationSection custSection)
            : base(custSection, buttonGroups, TreeViewItemType.MouseButtons, TreeViewItemIconType.MouseButtons, "ID_INFO3659", true)
        {
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            MouseClickTVItem mouseClick = mouseOverTVItem as MouseClickTVItem;
            // Clones are passed to the click group under the mouse. Otherwise nothing is cloned.
            if (mouseClick != null)
            {
                return mouseOverTVItem.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
            }

            return null;
        }
        #endregion
    }
}
