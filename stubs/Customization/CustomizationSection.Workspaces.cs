// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// The section's workspaces: their list, the references they hold to toolbars, menus, quick
// access toolbars and ribbon tabs, and the host's workspace list.
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class CustomizationSection
    {
        private WorkspaceCollection mWorkspaces;

        /// <summary>The file's workspaces; the collection belongs to the menu group.</summary>
        public WorkspaceCollection Workspaces
        {
            get { return mWorkspaces ?? (mWorkspaces = new WorkspaceCollection(MenuGroup)); }
        }

        public void SetWorkspacesAreModified()
        {
            MarkModified();
        }

        #region Workspace elements
        /// <summary>The workspace's entry for the toolbar of the menu group (ignoring case), or null.</summary>
        public WorkspaceToolbar FindWSToolbar(Workspace workspace, Toolbar toolbar, string menuGroupName)
        {
            if (workspace == null || toolbar == null)
                return null;
            foreach (WorkspaceToolbar item in workspace.WorkspaceToolbars)
            {
                if (item != null && item.ToolbarId == toolbar.ElementID && IsGroup(item.MenuGroup, menuGroupName))
                    return item;
            }
            return null;
        }

        /// <summary>Adds a shown entry for the toolbar of the given section; null when the workspace has one already.</summary>
        public WorkspaceToolbar CreateWSToolbar(Workspace workspace, Toolbar toolbar, CustomizationSection section)
        {
            if (workspace == null || toolbar == null || FindWSToolbar(workspace, toolbar, section?.MenuGroupName) != null)
                return null;
            WorkspaceToolbar item = new WorkspaceToolbar(workspace);
            item.MenuGroup = section?.MenuGroupName;
            item.ToolbarId = toolbar.ElementID;
            workspace.WorkspaceToolbars.Add(item);
            return item;
        }

        public void AddWSToolbarToAllWorkspaces(Toolbar toolbar, CustomizationSection section)
        {
            foreach (Workspace workspace in Workspaces)
                CreateWSToolbar(workspace, toolbar, section);
        }

        public void RemoveWSToolbarFromAllWorkspaces(Toolbar toolbar, CustomizationSection section)
        {
            foreach (Workspace workspace in Workspaces)
                workspace?.WorkspaceToolbars.Remove(FindWSToolbar(workspace, toolbar, section?.MenuGroupName));
        }

        /// <summary>The workspace's entry for the pop menu of the menu group (ignoring case), or null.</summary>
        public WorkspacePopMenu FindWSPop(Workspace workspace, PopMenu popMenu, string menuGroupName)
        {
            if (workspace == null || popMenu == null)
                return null;
            foreach (WorkspacePopMenu item in workspace.WorkspacePopMenus)
            {
                if (item != null && item.PopMenuID == popMenu.ElementID && IsGroup(item.MenuGroup, menuGroupName))
                    return item;
            }
            return null;
        }

        /// <summary>Adds a shown entry for the pop menu of the menu group; null when the workspace has one already.</summary>
        public WorkspacePopMenu CreateWSPop(Workspace workspace, PopMenu popMenu, string menuGroupName)
        {
            if (workspace == null || popMenu == null || FindWSPop(workspace, popMenu, menuGroupName) != null)
                return null;
            WorkspacePopMenu item = new WorkspacePopMenu(workspace);
            item.MenuGroup = menuGroupName;
            item.PopMenuID = popMenu.ElementID;
            workspace.WorkspacePopMenus.Add(item);
            return item;
        }

        public void AddWSPopToAllWorkspaces(PopMenu popMenu, CustomizationSection section)
        {
            foreach (Workspace workspace in Workspaces)
                CreateWSPop(workspace, popMenu, section?.MenuGroupName);
        }

        public void RemoveWSPopFromAllWorkspaces(PopMenu popMenu, CustomizationSection section)
        {
            foreach (Workspace workspace in Workspaces)
                workspace?.WorkspacePopMenus.Remove(FindWSPop(workspace, popMenu, section?.MenuGroupName));
        }

        /// <summary>The workspace's quick access toolbar when it is the given one of the menu group (ignoring case), or null.</summary>
        public WorkspaceQuickAccessToolbar FindWSQuickAccessToolbar(Workspace workspace, QuickAccessToolbar toolbar, string menuGroupName)
        {
            WorkspaceQuickAccessToolbar item = workspace?.WorkspaceQuickAccessToolbar;
            if (item == null || toolbar == null || item.ToolbarId != toolbar.ElementID || !IsGroup(item.MenuGroup, menuGroupName))
                return null;
            return item;
        }

        /// <summary>Makes the toolbar of the given section the workspace's quick access toolbar; null when it is already.</summary>
        public WorkspaceQuickAccessToolbar CreateWSQuickAccessToolbar(Workspace workspace, QuickAccessToolbar toolbar, CustomizationSection section)
        {
            if (workspace == null || toolbar == null || FindWSQuickAccessToolbar(workspace, toolbar, section?.MenuGroupName) != null)
                return null;
            WorkspaceQuickAccessToolbar item = new WorkspaceQuickAccessToolbar(workspace);
            item.MenuGroup = section?.MenuGroupName;
            item.ToolbarId = toolbar.ElementID;
            workspace.WorkspaceQuickAccessToolbar = item;
            return item;
        }

        /// <summary>Gives the toolbar to the workspaces that have no quick access toolbar.</summary>
        public void AddWSQuickAccessToolbarToAllWorkspaces(QuickAccessToolbar toolbar, CustomizationSection section)
        {
            foreach (Workspace workspace in Workspaces)
            {
                if (workspace != null && workspace.WorkspaceQuickAccessToolbar == null)
                    CreateWSQuickAccessToolbar(workspace, toolbar, section);
            }
        }

        /// <summary>
        /// Adds a reference to the tab to the workspace ribbon, or adds to the reference it has the
        /// panels of the tab it lacks. Returns the workspace's references to the tab.
        /// </summary>
        public ICollection MergeOrAddTabToWorkspace(Workspace workspace, RibbonTabSource tab)
        {
            ArrayList result = new ArrayList();
            if (workspace == null || tab == null)
                return result;
            WSRibbonRoot root = workspace.WorkspaceRibbonRoot;
            WSRibbonTabSourceReference reference = root.FindTabReference(tab.MenuGroup?.Name, tab.ElementID);
            if (reference == null)
            {
                reference = WSRibbonTabSourceReference.Create(tab);
                reference.SetParent(root);
                root.WorkspaceTabs.Add(reference);
            }
            else
            {
                reference.TabSource = tab;
                reference.AddMissingPanels(tab);
            }
            result.Add(reference);
            return result;
        }

        /// <summary>Removes the workspace ribbon's references to the tab.</summary>
        public void RemoveTabFromWorkspace(Workspace workspace, RibbonTabSource tab)
        {
            if (workspace == null || tab == null)
                return;
            WSRibbonRoot root = workspace.WorkspaceRibbonRoot;
            WSRibbonTabSourceReference reference;
            while ((reference = root.FindTabReference(tab.MenuGroup?.Name, tab.ElementID)) != null)
                root.WorkspaceTabs.Remove(reference);
        }

        private static bool IsGroup(string menuGroup, string menuGroupName)
        {
            return string.Equals(menuGroup, menuGroupName, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Workspace list
        /// <summary>
        /// Shows or hides the list's entry with the name, adding it at the end when the list lacks
        /// it. The current workspace is the program's setting, not the file's, so isCurrent is not kept.
        /// </summary>
        public void UpdateWorkspaceConfig(string name, bool display, bool isCurrent)
        {
            WorkspaceConfigurationSet configurations = Workspaces.WorkspaceConfigurations;
            WorkspaceConfig config = configurations.Find(name);
            if (config == null)
                configurations.WorkspaceConfigs.Add(new WorkspaceConfig(name, display));
            else
                config.Display = display;
            MarkModified();
        }

        public void deleteWorkspaceConfig(string name)
        {
            WorkspaceConfig config = Workspaces.WorkspaceConfigurations.Find(name);
            if (config == null)
                return;
            Workspaces.WorkspaceConfigurations.WorkspaceConfigs.Remove(config);
            MarkModified();
        }

        public void renameWorkspaceConfig(string oldName, string newName)
        {
            WorkspaceConfig config = Workspaces.WorkspaceConfigurations.Find(oldName);
            if (config == null)
                return;
            config.Name = newName;
            MarkModified();
        }

        /// <summary>Empties the list before it is written again entry by entry.</summary>
        public void startWorkspaceConfigRoot()
        {
            Workspaces.WorkspaceConfigurations.WorkspaceConfigs.Clear();
            MarkModified();
        }
        #endregion

        /// <summary>Adds copies of the partial file's workspaces whose names this file lacks.</summary>
        partial void MergeWorkspacesOf(CustomizationSection partial)
        {
            if (partial == null || partial == this)
                return;
            foreach (Workspace workspace in partial.Workspaces)
            {
                if (workspace == null || Workspaces.Contains(workspace.Name))
                    continue;
                Workspace copy = ElementCopier.Copy(workspace, MenuGroup);
                copy.DefaultWorkspace = false;
                Workspaces.Add(copy);
            }
        }
    }
}
