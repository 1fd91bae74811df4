// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The contextual tab selectors of a file's ribbon.</summary>
    [Serializable]
    public class RibbonTabSelectorCollection : CustomizationCollection
    {
        public RibbonTabSelectorCollection(RibbonRoot owner) : base(owner)
        {
        }

        public void Add(RibbonTabSelector tabSelector)
        {
            base.Add(tabSelector);
        }
    }
}
