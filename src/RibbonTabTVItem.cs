/*
 * Shows one tab that a tab selector refers to, labelled by the tab's Name or, when that is empty,
 * its Text. Removing the node only drops the tab's ID from the parent selector. Reordering is
 * handed to the parent, and copy and duplicate are refused.
 */
using System;
using System.Windows;
using EvnoTec.ZaldeLix.Customization.resources;
using System.Windows.Controls;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonTabTVItem : RibbonContainerTVItem
    {
        internal RibbonTabSource TabSource
        {
            get
            {
                return Tag as RibbonTabSource;
            }
        }

        public RibbonTabTVItem(RibbonTabSource tabSource, CustomizationSection custSection)
            : base(custSection, tabSource, TreeViewItemType.RibbonTab, TreeViewItemIconType.RibbonTab, null, true)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            if(TabSource != null)
            {
                // Example: a tab with an empty Name and a Text containing a line break is labelled
                // with that Text, with the break replaced by a space.
                this.Header = Util.ReplaceNewLineWithSpace(!string.IsNullOrEmpty(TabSource.Name) ? TabSource.Name : TabSource.Text);
            }
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Only a drop onto another tab node is handled, and the parent handles it; any other
            // target returns null.
            if(mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            return null;
        }

        /// <summary>
        /// Copy and duplicate are both refused for this node.
        /// </summary>
        internal override bool IsCopyAllowed()
        {
            return false;
        }

        internal override bool IsDuplicateAllowed()
        {
            return false;
        }

        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
                                                                                        {
                                                                                            new DropPermissionInfo(typeof(RibbonTabTVItem), AllowedDropLocation.Brother),
                                                                                            new DropPermissionInfo(typeof(RibbonTabSourceTVItem), AllowedDropLocation.Brother)
                                                                                        };

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItem(cm, "ID_CUI3404", new RoutedEventHandler(commandRemove), this.IsEditEnable);
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), this.IsPasteAllowed() && this.IsEditEnable);
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true, false);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // Paste always passes true as the last doPaste argument.
            this.doPaste(sender, e, true);
        }

        protected override bool OnRemoveElement()
        {
            // The TabSource itself stays in the model; only its ID leaves the selector. false is
            // returned when the parent is not a selector or the node has no TabSource.
            RibbonTabSelectorTVItem parentTVItem = Parent as RibbonTabSelectorTVItem;
            if (parentTVItem != null && TabSource != null)
            {
                parentTVItem.TabSelector?.Remove(TabSource.ElementID);
                return true;
            }

            return false;
        }
    }
}
