/*
 * Tree node for one ribbon panel reference inside a workspace tab; the caller resolves the panel's
 * display name and passes it in. The label adds the panel's menu group when it differs from the
 * group of the reference's own section. Reordering is passed to the parent only between nodes of
 * this exact type, and the node cannot be removed on its own.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class WSRibbonPanelTVItem : RibbonItemTVItem
    {
        internal String PanelName { get; private set; }

        internal WSRibbonPanelSourceReference WorkspacePanelSourceReference { get { return Tag as WSRibbonPanelSourceReference; } }

        /// <summary>
        /// A panel may be dropped only beside another panel node of this type.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[] {
                new DropPermissionInfo(typeof(WSRibbonPanelTVItem), AllowedDropLocation.Brother) //dnd one ribbon panel node at a time
            };

        public WSRibbonPanelTVItem(WSRibbonPanelSourceReference wsPanelSourceRef, CustomizationSection custSection, String sPanelName)
            : base(custSection, wsPanelSourceRef, TreeViewItemType.RibbonPanel, TreeViewItemIconType.RibbonPanel, null, false)
        {
            this.PanelName = sPanelName;
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            string header = Util.ReplaceNewLineWithSpace(PanelName);
            // When the name is null or empty, for example because the caller found no panel, the
            // placeholder node text is used instead.
            if (string.IsNullOrEmpty(header))
            {
                header = LocalResources.GetString("ID_WSNode1");
            }
            string sMenuName = RibbonUtil.ExtractMenuGroupName(WorkspacePanelSourceReference.PanelId);
            // The group is added only when the panel id names one and it differs, ignoring case,
            // from the reference section's group. For example, a panel from group B under a
            // section of group A is shown as its name formatted with B.
            if (!string.IsNullOrEmpty(sMenuName) && string.Compare(WorkspacePanelSourceReference.CustomizationSection.MenuGroup.Name, sMenuName, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
            {
                header = String.Format(LocalResources.GetString("ID_WSNODE_GROUP"), header, sMenuName);
            }
            Header = header;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Test for the exact same type since sub-classes of WSRibbonPanelTVItem override OnCloneItem
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            return null;
        }

        //create Edit menu with only menu items that give user edit capability 
        public override ContextMenu generateContextMenu()
        {
            ContextMenu cm = new ContextMenu();
            if (true == TreeView?.OverrideContextMenu)
            {
                addContextMenuItem(cm, "ID_CUI3425", commandExitWorkspaceMode);
            }
            else
            {
                // Outside override mode no menu is shown at all.
                cm = null;
            }
            return cm;
        }

        internal override bool IsRemoveable()
        {
            return false;
        }

        protected override bool OnRemoveElement()
        {
            return true; // save to ws is done by WSRibbonTabTVItem.OnRemoveElement
        }
    }
}
