// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The pop menu entries of a workspace.</summary>
    [Serializable]
    public class WorkspacePopMenuCollection : CustomizationCollection
    {
        public WorkspacePopMenuCollection(Workspace owner) : base(owner)
        {
        }

        /// <summary>The workspace that holds the entries.</summary>
        public Workspace Owner
        {
            get { return OwnerElement as Workspace; }
        }
    }
}
