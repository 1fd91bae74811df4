/*
 * Tree node for one pop-up menu entry of a workspace, tagged with its WorkspacePopMenu. Its label
 * can show the menu group when that group differs from the section's own. Removing it hides the
 * entry by setting Display to 0 instead of deleting it. The parent WSMenusTVItem skips such
 * entries when it rebuilds.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <PopMenu> under <Workspace> to be shown in the tree view
    /// </summary> 
    ///
    internal class WSMenuTVItem : CUIItemTVItem
    {
        internal WorkspacePopMenu WorkspacePopMenu
        {
            get
            {
                return Tag as WorkspacePopMenu;
            }
        }
 
        #region create and init

        public WSMenuTVItem(WorkspacePopMenu workspacePopMenu, CustomizationSection custSection)
            :base(custSection, workspacePopMenu, TreeViewItemType.Menu, TreeViewItemIconType.MenuOrSubMenu, null, false)
        {
        }

        #endregion

        #region OnReordering event

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // can't change names
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        #endregion

        #region Header

        internal override void UpdateLabel()
        {
            string titleFromGroup = WorkspacePopMenu?.MenuGroup;

            // The group is appended only when it is set and differs from the section's own group
            // name, ignoring case under the invariant culture. The current Header, which the
            // caller must set beforehand, is the first format argument.
            if (!string.IsNullOrEmpty(titleFromGroup) && string.Compare(WorkspacePopMenu.CustomizationSection.MenuGroup.Name, titleFromGroup, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
            {
                Header = string.Format(LocalResources.GetString("ID_WSNODE_GROUP"), Header, titleFromGroup);
            }

             //fire modified event so wks will be saved when quit.
            if(Parent != null)
            {
                ((Workspace)Parent.Parent?.Tag)?.FireModifiedEvent();
            }
        }
        #endregion

        #region context menu

        /// <summary>
        /// Menu nodes may be dropped only beside this node, not into it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get;  private set; } = {
            new DropPermissionInfo(typeof(WSMenuTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Brother)};

        public override ContextMenu generateContextMenu()
        {
            ContextMenu cm = new ContextMenu();

            // Comparing with true treats a null TreeView as false, so that case gets the edit
            // entry.
            if (true == TreeView?.OverrideContextMenu)
            {
                // embedded in Workspace Explorer dockable window
                addContextMenuItem(cm, "ID_CUI3425", commandExitWorkspaceMode);
            }
            else
            {
                addEditContextMenuItem(cm, "ID_CUI3495", removeFromWS);
            }

            return cm;
        }

        private void removeFromWS(object sender, EventArgs e)
        {
            if(WorkspacePopMenu == null)
            {
                return;
            }

            // Display 0 marks the entry hidden rather than removed from the collection. The
            // grandparent node's workspace then has its revision updated so the change is
            // recorded.
            WorkspacePopMenu.Display = 0;
            Workspace wks = Parent.Parent?.Tag as Workspace;
            wks?.UpdateRevision();

            //Remove treeviewItem
            Parent.Items.Remove(this);
        }

        #endregion
    }
}
