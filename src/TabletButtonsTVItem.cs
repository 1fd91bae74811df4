/*
 * Builds the top tablet-buttons node, whose children are one click node for each button group of a
 * ButtonGroupCollection. Groups 1 to 4 always get a node, labelled for plain, Shift, Ctrl and
 * Ctrl+Shift clicks, and custom groups follow under their first alias. Each click node fills in
 * its own button children, and a clone dropped at this level is forwarded to the click node under
 * the pointer.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletButtonsTVItem : CUIContainerTVItem
    {
        #region Methods

        public TabletButtonsTVItem(ButtonGroupCollection buttons, CustomizationSection custSection)
            : base(custSection, buttons, TreeViewItemType.TabletButtons, TreeViewItemIconType.TabletButtons, "TV_TabletButtons", true)
        {
        }

        internal override void initChildItems()
        {
            ButtonGroupCollection rootButtons = Tag as ButtonGroupCollection;

            // The fixed groups get a node even if GetGroupByNumber gives null, because
            // populateTabletButtonGroup adds the node regardless.
            ButtonGroup a1 = rootButtons.GetGroupByNumber(1);
            populateTabletButtonGroup(this, LocalResources.GetString("IDS_Click"), 0, a1, CUIFile);

            ButtonGroup a2 = rootButtons.GetGroupByNumber(2);
            populateTabletButtonGroup(this, "Shift+" + LocalResources.GetString("IDS_Click"), 1, a2, CUIFile);

            ButtonGroup a3 = rootButtons.GetGroupByNumber(3);
            populateTabletButtonGroup(this, "Ctrl+" + LocalResources.GetString("IDS_Click"), 2, a3, CUIFile);

            ButtonGroup a4 = rootButtons.GetGroupByNumber(4);
            populateTabletButtonGroup(this, "Ctrl+Shift+" + LocalResources.GetString("IDS_Click"), 3, a4, CUIFile);

            ArrayList c = rootButtons.GetCustomGroups();
            int clickIndex = 4;
            // A custom group with no aliases has no label to show and gets no node.
            foreach (ButtonGroup group in c)
            {
                if (group.Aliases.Count > 0)
                    populateTabletButtonGroup(this, group.Aliases[0], clickIndex, group, CUIFile);

                clickIndex++;
            }
        }

        private void populateTabletButtonGroup(CUITVItem parent, String label, int index, ButtonGroup btnGroup, CustomizationSection custSection)
        {
            // The click node is always added, but its children are built only when a group exists,
            // so a missing group shows as an empty node.
            TabletClickTVItem tabletClickTVItem = new TabletClickTVItem(btnGroup, label, custSection);
            parent.Items.Add(tabletClickTVItem);

            if (btnGroup != null)
                tabletClickTVItem.initChildItems();
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Clones are accepted only over a click node, which then handles them for its own
            // group; anywhere else nothing is cloned and null is returned.
            TabletClickTVItem tabletClick = mouseOverTVItem as TabletClickTVItem;
            if (tabletClick != null)
            {
                return mouseOverTVItem.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
            }

            return null;
        }
        #endregion
    }
}
