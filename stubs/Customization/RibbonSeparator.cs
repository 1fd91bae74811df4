// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A separator between ribbon items.</summary>
    [Serializable]
    public class RibbonSeparator : RibbonItem
    {
        protected RibbonSeparator()
        {
        }

        public RibbonSeparator(CustomizationElement parent) : base(parent)
        {
        }
    }
}
