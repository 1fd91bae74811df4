// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The primary command slot of a split button.</summary>
    [Serializable]
    public class RibbonSplitButtonCommand : RibbonCommandHolder
    {
        protected RibbonSplitButtonCommand()
        {
        }

        public RibbonSplitButtonCommand(CustomizationElement parent) : base(parent)
        {
        }
    }
}
