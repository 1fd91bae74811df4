/*
 * Tree node for the quick access toolbar that a workspace references. Its Tag holds the
 * WorkspaceQuickAccessToolbar, and its grandparent's Tag is expected to be the Workspace. The
 * label is read from the QuickAccessToolbar with the referenced id, in the section whose group
 * name matches. Reordering and rebuilding children are passed to the parent, the context menu
 * removes the reference from the workspace, and dropped quick access toolbar nodes create a new
 * workspace reference through CUIFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class WSQuickAccessToolbarReferenceTVItem : CUIContainerTVItem
    {
        //CUI section that contains this node
        internal WorkspaceQuickAccessToolbar WorkspaceQuickAccessToolbar => Tag as WorkspaceQuickAccessToolbar;

        public WSQuickAccessToolbarReferenceTVItem(WorkspaceQuickAccessToolbar wsToolbar, CustomizationSection custSection)
            : base(custSection, wsToolbar, TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbar, null, false)
        {
            UpdateLabel();
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        internal override void reInitChildItems()
        {
            (Parent as CUIContainerTVItem)?.reInitChildItems();
        }

        internal override void UpdateLabel()
        {
            // Nothing is set while Tag is not a WorkspaceQuickAccessToolbar. With no section for
            // the menu group, the header becomes the placeholder node text formatted with the
            // group name. With a section but no matching toolbar, the header is left as it was.
            if (this.WorkspaceQuickAccessToolbar == null)
            {
                return;
            }
            CustomizationSection custSection = getCustSectionByGroupName(WorkspaceQuickAccessToolbar.MenuGroup);
            if (custSection == null)
            {
                String sNode = LocalResources.GetString("ID_WSNode1");
                Header = String.Format(LocalResources.GetString("ID_WSNODE_GROUP"), sNode, WorkspaceQuickAccessToolbar.MenuGroup);
                return;
            }

            QuickAccessToolbar qatRefTool = custSection.getQuickAccessToolbar(WorkspaceQuickAccessToolbar.ToolbarId);
            if (qatRefTool != null)
            {
                if (qatRefTool.Name == null)
                {
                    // An unnamed toolbar gets a unique name first, so the Replace call below works
                    // on a string. Then '&' is stripped and line breaks become spaces.
                    qatRefTool.GenerateUniqueName();
                }
                Header = Util.ReplaceNewLineWithSpace(qatRefTool.Name.Replace("&", ""));
            }
        }

        //create Edit menu with only menu items that give user edit capability 
        public override ContextMenu generateContextMenu()
        {
            ContextMenu cm = new ContextMenu();
            // Comparing with true treats a missing TreeView as false. In override mode only the
            // exit-workspace entry is offered; otherwise only the remove entry is.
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
            // Does nothing unless the grandparent's Tag is a Workspace. Clearing the reference and
            // bumping the revision change the model, and the node is then taken out of the tree.
            Workspace ws = Parent?.Parent?.Tag as Workspace;
            if (ws != null)
            {
                ws.WorkspaceQuickAccessToolbar = null;
                ws.UpdateRevision();
                this.Parent.Items.Remove(this);
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Two source kinds are accepted. A workspace quick access toolbar node has its toolbar
            // looked up by id in the source's own file; a plain quick access toolbar node carries
            // the toolbar as its Tag. Both return what CreateWSQuickAccessToolbar gives. Any other
            // node, or a toolbar that is not found, gives null.
            QATToolbarTVItem itemQAT = sourceItem as QATToolbarTVItem;
            WSQuickAccessToolbarTVItem sourceWSQAT = sourceItem as WSQuickAccessToolbarTVItem;
            Workspace wSpace = Parent.Parent.Tag as Workspace;   //parent's parent is the workspace
            if (null != sourceWSQAT) // dragging WSQAT to another WSQAT's position
            {
                WorkspaceQuickAccessToolbar wsQATFromSource = sourceWSQAT.Tag as WorkspaceQuickAccessToolbar;
                QuickAccessToolbar qatFromSource = sourceItem.CUIFile.getQuickAccessToolbar(wsQATFromSource.ToolbarId); //find the QAT
                if (null != qatFromSource)
                {
                    return CUIFile.CreateWSQuickAccessToolbar(wSpace, qatFromSource, sourceItem.CUIFile);
                }
            }

            if (null != itemQAT) // dragging qat node to WSQAT's upper or lower positions
            {
                QuickAccessToolbar qatOriginal = sourceItem.Tag as QuickAccessToolbar;
                if (null != qatOriginal)
                {
                    return CUIFile.CreateWSQuickAccessToolbar(wSpace, qatOriginal, sourceItem.CUIFile);  //mark the DND elements in Workspace
                }
            }
            return null;
        }

        /// <summary>
        /// Only quick access toolbar nodes may be dropped, and only as children of this node.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[] {
                new DropPermissionInfo(typeof(QATToolbarTVItem), AllowedDropLocation.Child) //dnd one qat node at a time
            };


    }
}
