// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The panel references of a workspace ribbon tab.</summary>
    [Serializable]
    public class WSRibbonPanelSourceReferenceCollection : CustomizationCollection
    {
        public WSRibbonPanelSourceReferenceCollection(WSRibbonTabSourceReference owner) : base(owner)
        {
        }
    }
}
