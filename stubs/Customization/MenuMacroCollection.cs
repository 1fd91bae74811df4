// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The commands of a macro group.</summary>
    [Serializable]
    public class MenuMacroCollection : CustomizationCollection
    {
        public MenuMacroCollection(MacroGroup owner) : base(owner)
        {
        }
    }
}
