// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The toolbar entries of a workspace.</summary>
    [Serializable]
    public class WorkspaceToolbarCollection : CustomizationCollection
    {
        public WorkspaceToolbarCollection(Workspace owner) : base(owner)
        {
        }
    }
}
