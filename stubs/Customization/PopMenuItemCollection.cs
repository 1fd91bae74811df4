// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The items of a menu.</summary>
    [Serializable]
    public class PopMenuItemCollection : CustomizationCollection
    {
        public PopMenuItemCollection(PopMenu owner) : base(owner)
        {
        }
    }
}
