// Stand-in for the ZaldeLix CAD program's API (its quick access toolbar); not part of the editor.
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Internal.Windows
{
    /// <summary>The program's quick access toolbar, which offers the workspaces to switch to.</summary>
    public static class QuickAccessToolbarService
    {
        private static StringCollection sWorkspaceList;

        /// <summary>The workspace names the toolbar offers, as last set.</summary>
        public static StringCollection WorkspaceList
        {
            get { return sWorkspaceList; }
        }

        public static void SetWorkspaceList(StringCollection workspaceNames)
        {
            sWorkspaceList = workspaceNames;
        }
    }
}
