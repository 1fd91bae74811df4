// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The cells of a tablet menu, row by row.</summary>
    [Serializable]
    public class TabletMenuItemCollection : CustomizationCollection
    {
        public TabletMenuItemCollection(TabletMenu owner) : base(owner)
        {
        }

        public new TabletMenuItem this[int index]
        {
            get { return (TabletMenuItem)List[index]; }
        }
    }
}
