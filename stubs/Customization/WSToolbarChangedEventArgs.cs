// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Tells which workspace toolbar changed.</summary>
    public class WSToolbarChangedEventArgs : EventArgs
    {
        private WorkspaceToolbar mWorkspaceToolbar;

        public WSToolbarChangedEventArgs(WorkspaceToolbar workspaceToolbar)
        {
            mWorkspaceToolbar = workspaceToolbar;
        }

        public WorkspaceToolbar WorkspaceToolbarChanged
        {
            get { return mWorkspaceToolbar; }
        }
    }
}
