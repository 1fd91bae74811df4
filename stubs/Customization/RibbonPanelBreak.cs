// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The break in a ribbon panel where its slide-out part begins.</summary>
    [Serializable]
    public class RibbonPanelBreak : RibbonItem
    {
        protected RibbonPanelBreak()
        {
        }

        public RibbonPanelBreak(RibbonPanelSource parent) : base(parent)
        {
        }
    }
}
