// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A host ribbon control of no more specific kind, referred to by its id.</summary>
    [Serializable]
    public class RibbonControl : RibbonControlBase
    {
        protected RibbonControl()
        {
        }

        public RibbonControl(CustomizationElement parent) : base(parent)
        {
        }
    }
}
