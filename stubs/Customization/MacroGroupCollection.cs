// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The macro groups of a menu group.</summary>
    [Serializable]
    public class MacroGroupCollection : MenuGroupItemsCollection
    {
        public MacroGroupCollection(MenuGroup owner) : base(owner)
        {
        }
    }
}
