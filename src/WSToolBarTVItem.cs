/*
 * Tree node for one toolbar entry in a workspace. Its Tag is the WorkspaceToolbar, and its
 * grandparent's Tag is expected to be the Workspace. The label comes from the toolbar with the
 * matching id in the section of the entry's menu group. Removing the node hides the entry by
 * setting Display to 0 instead of deleting it, and dropped toolbar nodes create workspace entries
 * through CUIFile.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class WSToolbarTVItem : CUIItemTVItem
    {
        //CUI section that contains this node
        internal WorkspaceToolbar WorkspaceToolbar { get { return Tag as WorkspaceToolbar; } }

        /// <summary>
        /// Toolbar nodes, whether from a workspace or from the toolbar list, can be dropped only
        /// beside this node.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[] {
                new DropPermissionInfo(typeof(WSToolbarTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.Brother)
            };

        public WSToolbarTVItem(WorkspaceToolbar wsToolbar, CustomizationSection custSection)
            : base(custSection, wsToolbar, TreeViewItemType.ToolBar, TreeViewItemIconType.ToolBarOrFlyout, null, false)
        {
            UpdateLabel();
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        internal override void UpdateLabel()
        {
            if (this.WorkspaceToolbar == null)
            {
                return;
            }
            // With no section for the menu group, the header is left unchanged. A missing toolbar
            // also leaves the name unchanged, but the group suffix below is still appended to
            // whatever header is already there.
            CustomizationSection custSection = getCustSectionByGroupName(WorkspaceToolbar.MenuGroup);
            if (custSection != null)
            {
                Toolbar tool = custSection.getToolbar(WorkspaceToolbar.ToolbarId);
                if (tool != null)
                {
                    Header = Util.ReplaceNewLineWithSpace(tool.Name.Replace("&", ""));
                }
                string sMenuName = WorkspaceToolbar.MenuGroup;
                if (!string.IsNullOrEmpty(sMenuName) && string.Compare(WorkspaceToolbar.CustomizationSection.MenuGroup.Name, sMenuName, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    Header = String.Format(LocalResources.GetString("ID_WSNODE_GROUP"), Header, sMenuName);
                }
                // Label updates made after the node is placed in the tree raise the workspace
                // modified event. In the constructor Parent is still null, so building the node
                // raises nothing.
                if (Parent != null)
                {
                    ((Parent?.Parent?.Tag as Workspace))?.FireModifiedEvent();
                }
            }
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
                addEditContextMenuItem(cm, "ID_CUI3495", removeFromWS);
            }
            return cm;
        }

        void removeFromWS(object sender, System.EventArgs e)
        {
            // The entry stays in the collection. WSToolbarsTVItem.initChildItems skips entries
            // with Display 0, so it stays out of the tree on rebuild, and a later drop of the same
            // toolbar on that container sets it back to 1.
            this.WorkspaceToolbar.Display = 0; // not displayed
            ((Parent.Parent.Tag as Workspace))?.UpdateRevision(); // assumes workspace is parents parent
            Parent?.Items.Remove(this);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode,ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // A workspace toolbar node is resolved to its Toolbar by id in the source's own file,
            // and a plain toolbar node carries the Toolbar as its Tag. Both paths return
            // CreateWSToolbar's result for the grandparent workspace; anything else gives null.
            ToolbarTVItem itemToolbar = sourceItem as ToolbarTVItem;
            WSToolbarTVItem sourceWSToolbar = sourceItem as WSToolbarTVItem;
            Workspace wSpace = Parent?.Parent?.Tag as Workspace;    //parent's parent is the workspace, as in removeFromWS
            if (null != sourceWSToolbar)//dragging WSToolbar to another WSToolbar's position
            {
                WorkspaceToolbar wsToolbarFromSource = sourceWSToolbar.Tag as WorkspaceToolbar;
                Toolbar toolFromSource = sourceItem.CUIFile.getToolbar(wsToolbarFromSource.ToolbarId);  //find the Toolbar
                if (null != toolFromSource)
                {
                    return CUIFile.CreateWSToolbar(wSpace, toolFromSource, sourceItem.CUIFile); //mark the DND elements in Workspace
                }
            }

            if (null != itemToolbar) //dragging Toolbar node to WSToolbar's upper or lower positions 
            {
                Toolbar toolOriginal = sourceItem.Tag as Toolbar;
                if (null != toolOriginal)
                {
                    return CUIFile.CreateWSToolbar(wSpace, toolOriginal, sourceItem.CUIFile);
                }
            }
            return null;
        }


    }
}
