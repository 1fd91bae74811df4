/*
 * Tree node for one workspace, tagged with its Workspace. Its label combines the name with default
 * and current markers, and it is refreshed whenever the workspace raises Modified. Its children
 * are five fixed containers built eagerly, and drops onto this node are forwarded to the matching
 * container, found by its localized header. The context menu covers customizing, creating, setting
 * current or default, renaming, removing and copying, with rename and remove refused in the
 * workspace explorer. Removal also drops toolbars with the QAT id prefix from the main section and
 * deletes the workspace's configuration.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using System.Security;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <Workspace> to be shown in the tree view
    /// </summary>
    public class WorkspaceTVItem : CUIContainerTVItem
    {
        public Workspace Workspace
        {
            get
            {
                return Tag as Workspace;
            }
        }

        #region create and init

        public WorkspaceTVItem(Workspace workspace, CustomizationSection cuiFile)
            :base(cuiFile, workspace, TreeViewItemType.Workspace , TreeViewItemIconType.Workspace, null, false)
        {
            // The header is set before subscribing to Modified; after that, changes relabel the
            // node through WorkspaceModified.
            UpdateLabel();

            ((VersionableElement)Workspace).Modified += new System.EventHandler(WorkspaceModified);
        }

        internal override void UpdateLabel()
        {
            if(Workspace == null)
            {
                return;
            }

            // Built in steps: the name, then the default marker, then the current marker in
            // parentheses. A workspace that is both default and current shows both markers, in
            // that order.
            Header = Workspace.Name;

            // mark it as Default Workspace if it is
            if (Workspace.DefaultWorkspace)
            {
                Header = Header + " " + LocalResources.GetString("ID_CUI3548");
            }

            // mark it as Current Workspace if it is
            if (MainWindow.WSCURRENT != null && MainWindow.WSCURRENT == Tag)
            {
                Header = Header + " (" + LocalResources.GetString("ID_CUI3547") + ")";
            }
        }

        private void WorkspaceModified(object sender, System.EventArgs e)
        {
            UpdateLabel();
        }

        internal void updateActiveLabel()
        {
        }
        #endregion

        #region handle drag and drop

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            CUITVItem inDest = null;
            // Each source type is routed to the child container whose header is the localized text
            // for the key that container passes to its base constructor. For example, menus go to
            // ID_INFO3540 (WSMenusTVItem) and QAT sources to ID_INFO4001
            // (WSQuickAccessToolbarTVItem). Unmatched sources, or a container that is not found,
            // yield null.
            if (sourceItem is MenuTVItem || sourceItem is WSMenuTVItem)
            {
                inDest = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3540"), Items);
            }
            else if (sourceItem is ToolbarTVItem || sourceItem is WSToolbarTVItem)
            {
                inDest = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3729"), Items);
            }
            else if (sourceItem is QATToolbarTVItem || sourceItem is WSQuickAccessToolbarTVItem)
            {
                inDest = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO4001"), Items);
            }
            else if (sourceItem is RibbonTabSourceTVItem || sourceItem is WSRibbonTabTVItem)
            {
                inDest = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_MENU0053"), Items);
            }

            if (inDest == null)
            {
                return null;
            }
            return inDest.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        #endregion

        #region  populate tree view item

        internal override void initChildItems()
        {
            // Children are created in a fixed order, and each is populated immediately rather than
            // on expansion.
            Workspace ws = Workspace;

            // Quick access toolbars
            WSQuickAccessToolbarTVItem wsQuickAccessToolbar = new WSQuickAccessToolbarTVItem(ws.WorkspaceQuickAccessToolbar, CUIFile);
            this.Items.Add(wsQuickAccessToolbar);
            wsQuickAccessToolbar.initChildItems();
            // toolbars
            WSToolbarsTVItem wsToolbars = new WSToolbarsTVItem(ws.WorkspaceToolbars, CUIFile);
            this.Items.Add(wsToolbars);
            wsToolbars.initChildItems();
            // Menus
            WSMenusTVItem wsPopMenus = new WSMenusTVItem(ws.WorkspacePopMenus, CUIFile);
            this.Items.Add(wsPopMenus);
            wsPopMenus.initChildItems();
            // DockableWindows
            WSDockableWindowsTVItem wsDockableWindows = new WSDockableWindowsTVItem(ws.DockableWindows, CUIFile);
            this.Items.Add(wsDockableWindows);
            wsDockableWindows.initChildItems();
            // Ribbon root for Workspace
            WSRibbonTVItem wsRibRoot = new WSRibbonTVItem(ws.WorkspaceRibbonRoot, CUIFile);
            this.Items.Add(wsRibRoot);
            wsRibRoot.initChildItems();
        }

        #endregion

        #region OnReordering event

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // can't change names
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        #endregion

        #region context menu


        public static DropPermissionInfo[] DropPermissionInfos { get;  private set; } = {
            new DropPermissionInfo(typeof(WorkspaceTVItem), AllowedDropLocation.Brother)};


        protected override void addContextMenuItems(ContextMenu cm)
        {
            // The workspace-customize entry appears only on the Workspaces tab; the remaining
            // entries are added on every tab.
            if (MainWindow.Instance?.SelectedTab == CUITabIndex.Workspaces)
            {
                addEditContextMenuItem(cm, "ID_CUI3407", commandPopWs);
            }
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0004", commandNewWorkspace);
            addContextMenuItem(cm, "ID_MENU0005", commandSetCurrent, IsSetCurrentAvailable());
            addContextMenuItem(cm, "ID_MENU0006", commandSetDefault);
            addContextMenuRenameRemove(cm, commandRename, commandRemove, false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandPopWs(object sender, EventArgs e)
        {
            MainWindow.Instance?.EnterCustomizeWorkspaceMode(this);
            return;
        }

        protected void commandNewWorkspace(object sender, System.EventArgs e)
        {
            (Parent as WorkspacesTVItem)?.commandNewWorkspace(sender, e);
        }

        private void commandSetCurrent(object sender, EventArgs e)
        {
            // don't switch during init time
            if (null != EvnoTec.ZaldeLix.DatabaseServices.HostApplicationServices.Current)
            {
                string name = Workspace.Name;
                // Changing the current workspace affects other nodes' markers too, so every
                // workspace label in the main section is refreshed.
                MainWindow.WSCURRENT = Workspace;

                updateActiveLabels(Document.MainCuiFile);
            }
        }

        private void commandSetDefault(object sender, EventArgs e)
        {
            WorkspaceCollection wksCollection = Parent?.Tag as WorkspaceCollection;
            if (wksCollection != null && Workspace != null)
            {
                // The collection picks the default by element id. Labels are then refreshed so the
                // previous default loses its marker.
                wksCollection.SetDefaultWorkspace(Workspace.ElementID);
                updateActiveLabels(Document.MainCuiFile);
            }
        }
 
        internal override void commandPaste(object sender, EventArgs e)
        {
            doPaste(sender, e, true);
        }

        #endregion

        #region overrides

        protected override string getName()
        {
            return Workspace?.Name;
        }

        private void updateActiveLabels(CustomizationSection custSection)
        {
            if (custSection == null)
                return;

            // Finds the workspaces container by using the section's Workspaces collection as the
            // tag. Every child is relabelled, and each child must be a WorkspaceTVItem for the
            // foreach cast to succeed.
            CUITVItem tviWorkspaces = TreeView?.FindTreeViewItemByTag(custSection.Workspaces);
            if (tviWorkspaces == null)
                return;

            foreach (WorkspaceTVItem wTvi in tviWorkspaces.Items)
            {
                wTvi.UpdateLabel();
            }

            // The workspace explorer's first item is relabelled as well, because it belongs to a
            // separate tree.
            MainWindow.Instance?.workspaceTreeViewControl?.TreeView?.FirstItem?.UpdateLabel();
        }

        #endregion

        #region helper

        private bool IsSetCurrentAvailable()
        {
            bool bRet = true;

            return bRet;
        }

        internal override bool IsRenameable()
        {
            // Both rename and remove are refused when this tree is hosted in a
            // WorkspaceTreeViewControl; otherwise the base rules apply.
            WorkspaceTreeViewControl rootTV = TreeView?.Parent as WorkspaceTreeViewControl;
            if (rootTV != null)
            {
                // not allowed to rename under Workspace explorer
                return false;
            }

            return base.IsRenameable();
        }

        internal override bool IsRemoveable()
        {
            WorkspaceTreeViewControl rootTV = TreeView?.Parent as WorkspaceTreeViewControl;
            if (rootTV != null)
            {
                // not allowed to remove under Workspace explorer
                return false;
            }

            return base.IsRemoveable();
        }

        protected override bool brotherExist(string name)
        {
            // Rename validation passes this node's section to workspaceExists.
            return workspaceExists(name, CUIFile);
        }

        protected override void setNewName(string name)
        {
            if (Workspace != null)
            {
                // The configuration is renamed while Workspace.Name still holds the old name.
                // Assigning the new name first would lose the key used to find the configuration.
                CUIFile.renameWorkspaceConfig(Workspace.Name, name);
                Workspace.Name = name;
                Workspace.FireModifiedEvent();
            }
        }

        protected override bool OnRemoveElement()
        {
            Customization.WorkspaceCollection custWs = Parent?.Tag as Customization.WorkspaceCollection;
            WorkspaceToolbarCollection tools = Workspace?.WorkspaceToolbars;
            // Without a parent workspace collection or a toolbar collection, nothing is removed
            // and false is returned.
            if (tools == null || custWs == null)
                return false;

            foreach (WorkspaceToolbar wksTool in tools)
            {
                var wsTvi = new WSToolbarTVItem(wksTool
                    , CUIFile); 
                // remove for empty qat
                string qatPrefix2 = "ID_QATI";
                // Compares, ordinally, only the first seven characters of ToolbarId, the length of
                // the prefix. An id starting with ID_QATI gives 0, and an id shorter than the
                // prefix never does.
                int compResult = string.CompareOrdinal(wksTool.ToolbarId, 0, qatPrefix2, 0, qatPrefix2.Length);
                if (compResult == 0)
                {
                    // The toolbar is looked up in the section of its own menu group. It is removed
                    // from the main section's toolbar collection, reached through the tree, and
                    // only if that collection contains it.
                    var mgrs = getCustSectionByGroupName(wksTool.MenuGroup);
                    if (mgrs != null)
                    {
                        Toolbar toolbarToDel = mgrs.getToolbar(wksTool.ToolbarId);
                        var custTraToolbars = TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.Toolbars) as ToolbarsTVItem;
                        var toolbars = custTraToolbars.Tag as ToolbarCollection;
                        if (toolbars != null)
                        {
                            if (toolbars.Contains(toolbarToDel))
                                toolbars.Remove(toolbarToDel);
                        }
                    }
                }
            }

            // The workspace leaves its collection before its configuration is deleted. Tag still
            // refers to it, so Workspace.Name is still available for the delete.
            custWs.Remove(Tag as Workspace);

            CUIFile.deleteWorkspaceConfig(Workspace.Name);

            return true;
        }

        #endregion
    }
}
