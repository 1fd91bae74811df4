/*
 * Tree node for one tab reference in a workspace ribbon. The constructor resolves the tab's source
 * across all customization sections, and both the label and the choice of children depend on that
 * result. If the workspace lists no panels, the children are the source tab's own panels.
 * Otherwise there is one WSRibbonPanelTVItem per workspace panel, named by looking the panel up by
 * menu group and id. Dragging a tab is handed to the parent ribbon node, while dragging panels
 * within the tab reorders the Panels list.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Windows.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
    class WSRibbonTabTVItem : RibbonContainerTVItem
    {

        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
            new DropPermissionInfo[] {
                    new DropPermissionInfo(typeof(WSRibbonTabTVItem),    AllowedDropLocation.Brother),
                    new DropPermissionInfo(typeof(RibbonTabSourceTVItem),AllowedDropLocation.Brother)
        };

        internal WSRibbonTabSourceReference WorkspaceTabSourceReference =>  Tag as WSRibbonTabSourceReference; 
        public WSRibbonTabTVItem(WSRibbonTabSourceReference workspaceTabSourceReference, CustomizationSection custSection)
            : base(custSection, workspaceTabSourceReference, TreeViewItemType.RibbonTab, TreeViewItemIconType.RibbonTab, null, false)
        {
            // TabSource must be set before UpdateLabel, which leaves the header untouched while
            // TabSource is null. WSRibbonTVItem then replaces such a header with a numbered
            // placeholder.
            WorkspaceTabSourceReference.TabSource = WorkspaceTabSourceReference.FindTabSource(MainWindow.GetCustomizationSections());
            UpdateLabel();
        }

        /// <summary>
        ///  initialize child items of RibbonPanel TreeView
        /// </summary>
        internal override void initChildItems()
        {
            if (WorkspaceTabSourceReference == null)
                return;
            Collection<CustomizationSection> secs = MainWindow.GetCustomizationSections();
            // With no workspace panels and a resolved tab, the tab source's panels are shown as
            // plain source reference nodes. With no panels and no resolved tab, the loop below
            // runs zero times and the tab has no children.
            if (WorkspaceTabSourceReference.Panels.Count == 0 && WorkspaceTabSourceReference.TabSource != null)
            {
                foreach (RibbonPanelSourceReference item in WorkspaceTabSourceReference.TabSource.Items)
                {
                    RibbonPanelSourceReferenceTVItem tvItem = new RibbonPanelSourceReferenceTVItem(item, CUIFile);
                    this.Items.Add(tvItem);
                }
            }
            else
            {
                foreach (WSRibbonPanelSourceReference wsPanelSourceRef in WorkspaceTabSourceReference.Panels)
                {

                    // The group comes from the panel id, or from the tab source's group when the
                    // id carries none. For example, an id without a group under a tab from group A
                    // is searched in group A's section.
                    string sMenuName = RibbonUtil.ExtractMenuGroupName(wsPanelSourceRef.PanelId);
                    if (string.IsNullOrEmpty(sMenuName) && WorkspaceTabSourceReference.TabSource != null)
                    {
                        sMenuName = WorkspaceTabSourceReference.TabSource.MenuGroup.Name;
                    }
                    RibbonPanelSource panelSource = null;
                    if (wsPanelSourceRef != null)
                    {
                        if (!string.IsNullOrEmpty(sMenuName))
                        {
                            // Only the first section whose name matches is searched. If that
                            // section lacks the panel, or no group is known, FindPanelSource over
                            // all sections is the fallback.
                            foreach (CustomizationSection section in secs)
                            {
                                // Section names are compared with the group name ignoring case.
                                if (string.Compare(section.MenuGroupName, sMenuName, true) == 0)
                                {
                                    panelSource = section.MenuGroup.RibbonRoot.FindPanel(RibbonUtil.ExtractId(wsPanelSourceRef.PanelId));
                                    break;
                                }
                            }
                        }
                        if (panelSource == null)
                            panelSource = wsPanelSourceRef.FindPanelSource(secs);
                    }
                    string sPanelName = null;
                    if (panelSource != null)
                    {
                        // Name is preferred, and Text is used when Name is empty. An unresolved
                        // panel passes null and gets the placeholder label.
                        sPanelName = !string.IsNullOrEmpty(panelSource.Name) ? panelSource.Name : panelSource.Text;
                    }
                    WSRibbonPanelTVItem tvItem = new WSRibbonPanelTVItem(wsPanelSourceRef, CUIFile, sPanelName);
                    this.Items.Add(tvItem);
                }
            }
        }

        /// <summary>
        /// This updates the names from possibly localized to the name in the CUI
        /// </summary>
        internal override void UpdateLabel()
        {
            if (WorkspaceTabSourceReference != null && WorkspaceTabSourceReference.TabSource != null)
            {
               // The same rule as for panels applies: Name, else Text, with line breaks turned
               // into spaces. The menu group is appended only when it differs, ignoring case, from
               // the group of the reference's own section.
               string name = !string.IsNullOrEmpty(WorkspaceTabSourceReference.TabSource.Name) ? WorkspaceTabSourceReference.TabSource.Name : WorkspaceTabSourceReference.TabSource.Text;
                name = Util.ReplaceNewLineWithSpace(name);
                string sMenuName = WorkspaceTabSourceReference.MenuGroup;
                if (!string.IsNullOrEmpty(sMenuName) && string.Compare(WorkspaceTabSourceReference.CustomizationSection.MenuGroup.Name, sMenuName, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    name = String.Format(LocalResources.GetString("ID_WSNODE_GROUP"), name, sMenuName);
                }
                Header = name;
            }
        }

        private bool HasPanel(string sId)
        {
            foreach (WSRibbonPanelTVItem item in Items)
            {
                if (string.CompareOrdinal(item.WorkspacePanelSourceReference.PanelId, sId) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// <see href="CUITVItem.cs"/>
        /// </summary>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Test for the exact same type since sub-classes of this one override OnCloneItem
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }

            // We are dragging a panel (brother)
            if (WorkspaceTabSourceReference == null)
                return null;

            // The Panels list is reordered, the change is reported, and the children are rebuilt
            // from the list so the tree matches it.
            ReOrderingNodes(WorkspaceTabSourceReference.Panels, draggedElements, mouseOverTVItem, insertAfter);
            FireWorkspaceModifiedEvent();
            reInitChildItems();
            return Items;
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
                addEditContextMenuItem(cm, "ID_CUI3495", commandRemoveFromWS);
            }
            return cm;
        }

        internal override bool IsRemoveable()
        {
            return true;
        }

        /// <summary>
        /// This is called from the base class event Delete menu item.  Since this removes it
        /// from both the ws and UI, there's no need to do it again.
        /// </summary>
        /// <returns></returns>
        protected override bool OnRemoveElement()
        {
            // Returns true even when the parent is not the ribbon node, in which case nothing
            // changes. The event is raised before RemoveTab because FireWorkspaceModifiedEvent
            // reaches the workspace through Parent, and RemoveTab takes this node out of the
            // parent's Items.
            WSRibbonTVItem wSRibbonTVItem = Parent as WSRibbonTVItem;
            if (wSRibbonTVItem == null)
                return true;
            FireWorkspaceModifiedEvent();
            wSRibbonTVItem.RemoveTab(this); // update the Ws and the model
            return true;
        }

        private void FireWorkspaceModifiedEvent()
        {
            // Without a WSRibbonTVItem parent, neither the event nor the file flag is set.
            WSRibbonTVItem wSRibbonTVItem = Parent as WSRibbonTVItem;
            if (wSRibbonTVItem != null)
            {
                wSRibbonTVItem.Workspace?.FireModifiedEvent();
                CUIFile.SetWorkspacesAreModified();
            }
        }

        /// <summary>
        /// Cloning a tree item from one workspace to another
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // A drop onto a tab is handled by the parent ribbon node, whose OnCloneItem creates
            // the new tab reference and appends it to the tab list.
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }
    }
}
