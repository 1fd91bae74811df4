/*
 * Container node listing a workspace's toolbars: its Tag is the WorkspaceToolbarCollection and its
 * parent's Tag is the Workspace. Children are built only for displayed entries that are not quick
 * access toolbars. Dropping a toolbar here creates a workspace entry or shows a hidden one again.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    class WSToolbarsTVItem : CUIContainerTVItem
    {
        internal WorkspaceToolbarCollection WorkspaceToolbars { get { return Tag as WorkspaceToolbarCollection; } }     

        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[] {
                    new DropPermissionInfo(typeof(WSToolbarTVItem), AllowedDropLocation.Child),
                    new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.Child)
                };

        protected override bool EnableContextMenu
        {
            get
            {
                // Enabled when no main window exists; otherwise enabled only while a workspace is
                // being customized.
                return MainWindow.Instance?.IsCustomizingWorkspace ?? true;
            }
        }

        public WSToolbarsTVItem(WorkspaceToolbarCollection workspaceToolbars, CustomizationSection custSection)
            : base(custSection, workspaceToolbars, TreeViewItemType.ToolBars, TreeViewItemIconType.ToolBars, "ID_INFO3729", true)
        {
        }

        //Override method to handle dragging to sort menu nodes
        //this tvitem is a container, but  items are generic elements
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return reOrderingItems(this.WorkspaceToolbars, draggedElements, mouseOverTVItem, insertAfter);
        }

        internal override void initChildItems()
        {
            if (WorkspaceToolbars == null)
            {
                return;
            }

            // The counter advances only for entries whose header came back empty, so the first and
            // second such toolbars get the placeholder text numbered 1 and 2, each formatted with
            // its menu group.
            int nextToolNum = 0;
            foreach (WorkspaceToolbar item3 in WorkspaceToolbars)
            {
                if (null != item3 && item3.Display != 0) //0=not displayed, 1=displayed
                {
                    WSToolbarTVItem newToolTVItem = new WSToolbarTVItem(item3, CUIFile);
                    String sTool = "ID_QAT";
                    // This is an ordinal prefix test. Ids that start with "ID_QAT", such as
                    // "ID_QAT2", are skipped. "ID_Tools" is listed, and so is any id shorter than
                    // six characters.
                    if (0 != String.CompareOrdinal(item3.ToolbarId, 0, sTool, 0, sTool.Length))
                    {
                        if ("" == newToolTVItem.Header?.ToString())
                        {
                            String sNode = LocalResources.GetString("ID_WSNode1") + " " + (++nextToolNum).ToString();
                            newToolTVItem.Header = String.Format(LocalResources.GetString("ID_WSNODE_GROUP"), sNode, item3.MenuGroup);
                        }
                        Items.Add(newToolTVItem);
                    }
                }
            }
        }

        //handle the nodes dragged onto the workspace toolbars node
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            ToolbarTVItem itemToolbar = sourceItem as ToolbarTVItem;
            WSToolbarTVItem sourceWSToolbar = sourceItem as WSToolbarTVItem;
            Workspace wSpace = Parent.Tag as Workspace; //parent is the workspace
            if (null != sourceWSToolbar)  //dragging WSToolbar to another WSToolbar's position  
            {
                WorkspaceToolbar wsToolbarFromSource = sourceWSToolbar.Tag as WorkspaceToolbar;
                Toolbar toolFromSource = sourceItem.CUIFile.getToolbar(wsToolbarFromSource.ToolbarId); //find the Toolbar
                if (null != toolFromSource)
                {
                    return CUIFile.CreateWSToolbar(wSpace, toolFromSource, sourceItem.CUIFile);//make the WSToolbar in workspace
                }
            }

            if (null != itemToolbar) //dragging Toolbar node to WSToolbar's upper or lower positions  
            {
                Toolbar toolOriginal = sourceItem.Tag as Toolbar;
                if (null != toolOriginal)
                {
                    // If no entry is created, an existing entry for the same toolbar and group is
                    // looked up instead. Whichever entry is found is marked as displayed, which
                    // brings back one hidden by WSToolbarTVItem's remove command. This path still
                    // returns null even when an entry was created or shown again.
                    WorkspaceToolbar newWS = CUIFile.CreateWSToolbar(wSpace, toolOriginal, sourceItem.CUIFile);//make the WSToolbar node in Workspaces
                    if (null == newWS)
                    {
                        newWS = CUIFile.FindWSToolbar(wSpace, toolOriginal, toolOriginal.Parent.Name);
                    }
                    if (null != newWS)
                    {
                        newWS.Display = 1;
                    }
                }
            }
            return null;
        }

    }
}
