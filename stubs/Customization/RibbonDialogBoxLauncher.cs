// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The command slot of a ribbon panel's dialog box launcher.</summary>
    [Serializable]
    public class RibbonDialogBoxLauncher : RibbonCommandHolder
    {
        protected RibbonDialogBoxLauncher()
        {
        }

        public RibbonDialogBoxLauncher(CustomizationElement parent) : base(parent)
        {
        }
    }
}
