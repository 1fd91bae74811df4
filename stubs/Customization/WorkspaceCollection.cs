// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The workspaces of a file, with the host's workspace list (order, separators, shown or not).</summary>
    [Serializable]
    public class WorkspaceCollection : CustomizationCollection
    {
        private WorkspaceConfigurationSet mWorkspaceConfigurations;

        public WorkspaceCollection(CustomizationElement owner) : base(owner)
        {
        }

        public WorkspaceConfigurationSet WorkspaceConfigurations
        {
            get { return mWorkspaceConfigurations ?? (mWorkspaceConfigurations = new WorkspaceConfigurationSet()); }
        }

        /// <summary>Whether a workspace has the name, ignoring case.</summary>
        public bool Contains(string name)
        {
            return FindByName(name) is Workspace;
        }

        /// <summary>
        /// The names of the host's workspace list: the shown entries of the list in order (workspaces
        /// that exist, and separators), then the workspaces the list does not name.
        /// </summary>
        public StringCollection GetWorkspaceNames()
        {
            StringCollection names = new StringCollection();
            foreach (object item in WorkspaceConfigurations.WorkspaceConfigs)
            {
                WorkspaceConfig config = item as WorkspaceConfig;
                if (config?.Name != null && config.Display
                    && (Contains(config.Name) || Regex.IsMatch(config.Name, "^--SEPARATOR [0-9]*--$")))
                    names.Add(config.Name);
            }
            foreach (Workspace workspace in this)
            {
                if (workspace?.Name != null && WorkspaceConfigurations.Find(workspace.Name) == null)
                    names.Add(workspace.Name);
            }
            return names;
        }

        /// <summary>
        /// Inserts a copy of the workspace before the given one (or at the end), resolving a name
        /// clash as the action says. The copy is not the default workspace.
        /// </summary>
        public object Clone(Workspace source, Workspace insertBefore, ref ContainerCloneAction action)
        {
            Workspace copy = CloneElement(source, insertBefore, ref action) as Workspace;
            if (copy != null)
                copy.DefaultWorkspace = false;
            return copy;
        }

        /// <summary>Makes the workspace with the element id the default one and no other.</summary>
        public void SetDefaultWorkspace(string elementId)
        {
            foreach (Workspace workspace in this)
            {
                if (workspace != null)
                    workspace.DefaultWorkspace = workspace.ElementID == elementId;
            }
        }
    }
}
