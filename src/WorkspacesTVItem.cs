/*
 * Tree node for the collection of workspaces, with one WorkspaceTVItem child per workspace. New
 * workspaces get the first free numbered default name. A dropped workspace is cloned into the
 * collection, and the QAT and ribbon tab parts of the tree are rebuilt afterwards. Dropped toolbar
 * and menu nodes are forwarded to the matching child found by header. Reordering edits the
 * WorkspaceCollection in Tag.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows;
using System.Windows.Controls;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <Workspaces> to be shown in the tree view
    /// </summary>
    /// 
    internal class WorkspacesTVItem : CUIContainerTVItem
    {
        internal WorkspaceCollection Workspaces
        {
            get
            {
                return Tag as WorkspaceCollection;
            }
        }

        #region create and init

        public WorkspacesTVItem(WorkspaceCollection workspaces, CustomizationSection custSection)
            :base(custSection, workspaces, TreeViewItemType.Workspaces, TreeViewItemIconType.Workspaces, "ID_INFO3005", true)
        {
        }

        internal override void initChildItems()
        {
            if (Workspaces == null)
            {
                return;
            }

            // populate Workspaces     
            foreach (Workspace ws in Workspaces)
            {
                // A null entry ends population, so workspaces listed after it get no node.
                if (ws == null)
                {
                    return;
                }

                WorkspaceTVItem workspaceTVItem = new WorkspaceTVItem(ws, CUIFile);
                this.Items.Add(workspaceTVItem);
                workspaceTVItem.updateActiveLabel();
            }
        }

        #endregion

        #region handle drag and drop

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            if (sourceItem is WorkspaceTVItem)
            {
                Workspace wks = sourceItem.Tag as Workspace;
                // Dropping onto this container itself gives a null destination. Dropping on
                // another node takes that node's insertion tag, and a destination that is not a
                // Workspace reaches Clone as null.
                object dest = mouseOverTVItem == this ? null : getInsertionItemTag(mouseOverTVItem, (overMode != MultiSelectTreeView.TVItemOverMode.Middle));

                object newWks = CUIFile.Workspaces.Clone(wks, dest as Workspace, ref cAction);

                // update macro label
                repopulateCUITVItem(TreeView?.FindTreeViewItem(LocalResources.GetString("ID_INFO4001")));
                CUITVItem RibbonTabItem = TreeView?.FindTreeViewItem(LocalResources.GetString("ID_INFO3015"));

                if(RibbonTabItem != null)
                {
                    // Loads the ribbon node's children first so its tab container can be found
                    // among them.
                    RibbonTabItem.loadSubTVItems();
                    RibbonTabItem = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_MENU0053"), RibbonTabItem.Items);
                    repopulateCUITVItem(RibbonTabItem);
                }             

                return newWks;
            }

            CUITVItem inDest = null;
            // Both tests run. A source that matches neither leaves inDest null, and null is
            // returned.
            if (sourceItem is WSToolbarTVItem || sourceItem is ToolbarTVItem)
            {
                inDest = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3729"), Items);
            }
            if (sourceItem is WSMenuTVItem || sourceItem is MenuTVItem)
            {
                inDest = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3540"), Items);
            }
            if (inDest == null)
            {
                return null;
            }
            return inDest.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        private void repopulateCUITVItem(CUITVItem item)
        {
            if (item == null)
            {
                return;
            }

            bool isExpanded = item.IsExpanded;
            // Lazy-loading nodes are left untouched. Others are cleared, rebuilt through
            // initChildItems, and returned to their earlier expanded state.
            if (!item.LazyLoad)
            {
                item.Items.Clear();
                item.initChildItems();
                if (isExpanded)
                {
                    item.IsExpanded = true;
                }
                else
                {
                    item.IsExpanded = false;
                }
            }
        }

        #endregion

        #region OnReordering event

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            WorkspaceCollection wkss = Tag as WorkspaceCollection;

            return reOrderingItems(wkss, draggedElements, mouseOverTVItem, insertAfter);
        }

     

        #endregion

        #region context menu

        public static DropPermissionInfo[] DropPermissionInfos { get;  private set; } = {
            new DropPermissionInfo(typeof(WorkspaceTVItem), AllowedDropLocation.Child)};

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0004", commandNewWorkspace);
            // Paste is enabled only when pasting is allowed and editing is enabled.
            addContextMenuItem(cm, "ID_CUI3173", commandPaste, IsPasteAllowed() && IsEditEnable);
        }

        public void commandNewWorkspace(object sender, EventArgs e)
        {
            WorkspaceTVItem newTvi = createNewWorkspace(CUIFile);

            // A failed creation returns null and nothing is added; otherwise the new node is
            // appended and afterNew is called on it.
            if (newTvi != null)
            {
                this.Items.Add(newTvi);
                newTvi.afterNew(false, true);
            }
        }

        #endregion

        #region helper

        public static WorkspaceTVItem createNewWorkspace(CustomizationSection custSection)
        {
            // Tries the localized base name with suffix 1, then 2, and so on. For example, if the
            // names ending in 1 and 2 exist, the one ending in 3 is used.
            int num = 1;
            string name;
            while (true)
            {
                name = LocalResources.GetString("ID_INFO3005") + num;
                if (!workspaceExists(name, custSection))
                {
                    break;
                }
                num++;
            }

            try
            {
                Workspace ws = new Workspace(custSection, name);
                // snd the WorkspaceConfig in Workspace to CUI file
                custSection.UpdateWorkspaceConfig(name, true, false);

                return new WorkspaceTVItem(ws, custSection);
            }
            catch (Exception)
            {               
            }
            
            return null;
        }

        #endregion
    }
}
