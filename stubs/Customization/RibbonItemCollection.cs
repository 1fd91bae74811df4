// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The ribbon items of a row, panel, tab, split button or quick access toolbar.</summary>
    [Serializable]
    public class RibbonItemCollection : RibbonItemsCollectionBase<RibbonItem>
    {
        public RibbonItemCollection()
        {
        }

        public RibbonItemCollection(CustomizationElement owner) : base(owner)
        {
        }
    }
}
