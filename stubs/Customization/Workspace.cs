// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A named arrangement of the program: which toolbars, menus, quick access toolbar, ribbon
    /// tabs and dockable windows it shows. It refers to them by menu group name and id.
    /// </summary>
    [Serializable]
    public class Workspace : CustomizationElement
    {
        private bool mDefaultWorkspace;
        private WorkspaceToolbarCollection mWorkspaceToolbars;
        private WorkspacePopMenuCollection mWorkspacePopMenus;
        private WorkspaceQuickAccessToolbar mWorkspaceQuickAccessToolbar;
        private WSRibbonRoot mWorkspaceRibbonRoot;
        private WorkspaceDockableWindowCollection mDockableWindows;

        /// <summary>Makes the workspace and adds it to the section's workspaces.</summary>
        public Workspace(CustomizationSection section, string name) : base(section.MenuGroup)
        {
            base.Name = name;
            section.Workspaces.Add(this);
        }

        /// <summary>Whether the program starts with this workspace; changing it raises Modified.</summary>
        public bool DefaultWorkspace
        {
            get { return mDefaultWorkspace; }
            set
            {
                if (mDefaultWorkspace == value)
                    return;
                mDefaultWorkspace = value;
                SetIsModified();
                FireModifiedEvent();
            }
        }

        public WorkspaceToolbarCollection WorkspaceToolbars
        {
            get { return mWorkspaceToolbars ?? (mWorkspaceToolbars = new WorkspaceToolbarCollection(this)); }
        }

        public WorkspacePopMenuCollection WorkspacePopMenus
        {
            get { return mWorkspacePopMenus ?? (mWorkspacePopMenus = new WorkspacePopMenuCollection(this)); }
        }

        /// <summary>The quick access toolbar the workspace shows, or null; changing it raises Modified.</summary>
        public WorkspaceQuickAccessToolbar WorkspaceQuickAccessToolbar
        {
            get { return mWorkspaceQuickAccessToolbar; }
            set
            {
                if (mWorkspaceQuickAccessToolbar == value)
                    return;
                mWorkspaceQuickAccessToolbar = value;
                if (value != null)
                    value.Parent = this;
                SetIsModified();
                FireModifiedEvent();
            }
        }

        public WSRibbonRoot WorkspaceRibbonRoot
        {
            get { return mWorkspaceRibbonRoot ?? (mWorkspaceRibbonRoot = new WSRibbonRoot(this)); }
        }

        public WorkspaceDockableWindowCollection DockableWindows
        {
            get { return mDockableWindows ?? (mDockableWindows = new WorkspaceDockableWindowCollection(this)); }
        }

        /// <summary>Records a change of the workspace's content: a new revision, the file flagged modified, Modified raised.</summary>
        public void UpdateRevision()
        {
            SetRevision();
            FireModifiedEvent();
        }
    }
}
