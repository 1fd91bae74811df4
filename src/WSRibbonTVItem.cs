/*
 * Root tree node for a workspace's ribbon tabs: its Tag is the WSRibbonRoot and its parent's Tag
 * is the Workspace. initChildItems builds one WSRibbonTabTVItem per tab reference, and each tab
 * node then builds its own panels. Reordering, removal and drops change the WorkspaceTabs list as
 * well as the tree. Reordering and drops also raise the workspace modified event and mark the
 * file's workspaces as modified.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Windows.Ribbon;
using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Customization
{
    class WSRibbonTVItem : RibbonContainerTVItem
    {
        /// <summary>
        /// Returns the Workspace RibbonRoot for this <see cref="WSRibbonTVItem"/> tree view item
        /// </summary>
        internal WSRibbonRoot WorkspaceRibbonRoot { get { return Tag as WSRibbonRoot; } }

        internal Workspace Workspace { get { return Parent?.Tag as Workspace; } }

        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[] {
                    new DropPermissionInfo(typeof(WSRibbonTabTVItem),    AllowedDropLocation.Child),
                    new DropPermissionInfo(typeof(RibbonTabSourceTVItem),AllowedDropLocation.Child),
            };

        protected override bool EnableContextMenu
        {
            get
            {
                // With no main window the menu stays enabled; otherwise it is enabled only while a
                // workspace is being customized.
                return MainWindow.Instance?.IsCustomizingWorkspace ?? true;
            }
        }

        public WSRibbonTVItem(WSRibbonRoot wsRibbonRoot, CustomizationSection custSection)
        : base(custSection, wsRibbonRoot, TreeViewItemType.Unknown, TreeViewItemIconType.RibbonTabs, "ID_INFO3722", true)
        {
        }

        internal override void initChildItems()
        {
            if (WorkspaceRibbonRoot == null || WorkspaceRibbonRoot.WorkspaceTabs == null)
            {
                return;
            }
            // The counter advances only for unresolved tabs, so two tabs without a source get the
            // placeholder text numbered 1 and 2, each formatted with its menu group. Resolved tabs
            // keep the label their constructor set.
            int nextTabNum = 0;
            foreach (WSRibbonTabSourceReference workspaceRibbonTab in WorkspaceRibbonRoot.WorkspaceTabs)
            {
                if (null != workspaceRibbonTab)
                {
                    WSRibbonTabTVItem tabsTVItem = new WSRibbonTabTVItem(workspaceRibbonTab, CUIFile);
                    if (tabsTVItem.WorkspaceTabSourceReference?.TabSource == null)
                    {
                        string sTab = LocalResources.GetString("ID_WSNode1") + " " + (++nextTabNum).ToString();
                        tabsTVItem.Header = String.Format(LocalResources.GetString("ID_WSNODE_GROUP"), sTab, workspaceRibbonTab.MenuGroup);
                    }
                    Items.Add(tabsTVItem);
                    // Each tab builds its panel nodes straight away, so the whole branch is filled
                    // in one pass.
                    tabsTVItem.initChildItems();
                }
            }
        }

        /// <summary>
        /// Removes the selected tab from this ui and the underlying model
        /// </summary>
        /// <param name="wSRibbonTabTVItem"></param>
        internal void RemoveTab(WSRibbonTabTVItem wSRibbonTabTVItem)
        {
            // Both the model list and the tree are updated, but no modified event is raised here.
            // WSRibbonTabTVItem.OnRemoveElement raises it before calling this.
            if (wSRibbonTabTVItem != null && WorkspaceRibbonRoot != null)
            {
                WorkspaceRibbonRoot.WorkspaceTabs.Remove(wSRibbonTabTVItem.WorkspaceTabSourceReference);
                Items.Remove(wSRibbonTabTVItem);
            }
        }

        /// <summary>
        /// <see href="CUITVItem.cs"/> 
        /// </summary>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            if (WorkspaceRibbonRoot == null)
                return null;

            if (WorkspaceRibbonRoot.WorkspaceTabs == null)
                return null;

            // The model list is reordered first and the child nodes are then rebuilt from it, so
            // the tree follows the new WorkspaceTabs order.
            ReOrderingNodes(WorkspaceRibbonRoot.WorkspaceTabs, draggedElements, mouseOverTVItem, insertAfter);
            FireWorkspaceModifiedEvent();
            reInitChildItems();
            return Items;
        }

        public void FireWorkspaceModifiedEvent()
        {
            if (this != null)
            {
                ((Workspace)Workspace)?.FireModifiedEvent();
                CUIFile.SetWorkspacesAreModified();
            }
        }

        public override ContextMenu generateContextMenu()
        {
            if (true == TreeView?.OverrideContextMenu)
            {
                ContextMenu cm = new ContextMenu();
                addContextMenuItem(cm, "ID_CUI3425", commandExitWorkspaceMode);
                return cm;
            }
            return null;
        }

        /// <summary>
        /// Cloning a tree item from one workspace to another
        /// The new node will be added under the Ribbon node
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {

            // A tab node from a workspace is copied with Clone, and a tab source node gets a new
            // reference built from its source. Any other node type returns false rather than a
            // tree item.
            if (sourceItem == null)
                return null;

            WSRibbonTabSourceReference newTabRef = null;
            if (sourceItem is WSRibbonTabTVItem)
            {
                WSRibbonTabTVItem tab = sourceItem as WSRibbonTabTVItem;
                newTabRef = tab.WorkspaceTabSourceReference.Clone();
            }
            else if (sourceItem is RibbonTabSourceTVItem)
            {
                RibbonTabSourceTVItem tab = sourceItem as RibbonTabSourceTVItem;
                newTabRef = WSRibbonTabSourceReference.Create(tab.TabSource);
            }
            else
            {
                return false;
            }

            if (newTabRef == null)
                return null;

            // Add the new reference
            newTabRef.SetParent(Workspace.WorkspaceRibbonRoot);
            WorkspaceRibbonRoot.WorkspaceTabs.Add(newTabRef);
            WSRibbonTabTVItem tabItem = new WSRibbonTabTVItem(newTabRef, CUIFile);
            Items.Add(tabItem);
            tabItem.initChildItems();
            Workspace.FireModifiedEvent();
            CUIFile.SetWorkspacesAreModified();
            return tabItem;
        }
    }
}
