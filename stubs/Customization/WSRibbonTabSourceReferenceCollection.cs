// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The tab references of a workspace ribbon.</summary>
    [Serializable]
    public class WSRibbonTabSourceReferenceCollection : CustomizationCollection
    {
        public WSRibbonTabSourceReferenceCollection(WSRibbonRoot owner) : base(owner)
        {
        }

        public void Add(WSRibbonTabSourceReference tab)
        {
            base.Add(tab);
        }
    }
}
