// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Base of a file's ribbon root.</summary>
    [Serializable]
    public class RootRibbon : CustomizationElement
    {
        protected RootRibbon(CustomizationElement parent) : base(parent)
        {
        }
    }
}
