using System;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar control node. Its label is a localized string keyed by the control type.
    /// </summary>
    internal class ToolbarControlTVItem : ToolbarItemTVItem
    {
        #region Properties
        internal ToolbarControl ToolbarControl
		{
            get { return Tag as ToolbarControl; }
		}
		#endregion

		#region Methods

        public ToolbarControlTVItem(ToolbarControl toolbarControl, CustomizationSection custSection)
            : base(custSection, toolbarControl, TreeViewItemType.ToolBarControlItem, TreeViewItemIconType.Command)
        {
            UpdateLabel();
        }

        /// <summary>
        /// The item's header has changed and we must update the text, based on toolbar control Tag
        /// </summary>
        internal override void UpdateLabel()
        {
            // Try to look up a pretty label name from the resource...
            Header = LocalResources.GetString("IDS_" + ToolbarControl?.ControlType);
        }
        #endregion

        #region implementation



        protected override Boolean OnRemoveElement()
		{
			Toolbar toolbar = Parent.Tag as Toolbar;
            // Inside a flyout, the toolbar comes from the flyout node rather than from its Tag.
            if (Parent is ToolbarFlyoutTVItem)
                toolbar = ((ToolbarFlyoutTVItem)Parent).Toolbar;

			if (toolbar != null && this.Tag != null)
			{
				if (toolbar.ToolbarItems.Contains(ToolbarControl))
				{
					toolbar.ToolbarItems.Remove(ToolbarControl);
					return true;
				}
				else
					return false;
			}
			else
				return false;
		}

        #endregion
    }
}
