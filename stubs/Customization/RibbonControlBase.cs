// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Base of the ribbon items that stand for a host ribbon control, referred to by its Id.</summary>
    [Serializable]
    public class RibbonControlBase : RibbonItem
    {
        protected RibbonControlBase()
        {
        }

        protected RibbonControlBase(CustomizationElement parent) : base(parent)
        {
        }
    }
}
