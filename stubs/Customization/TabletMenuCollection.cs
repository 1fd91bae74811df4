// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The tablet menus of a menu group.</summary>
    [Serializable]
    public class TabletMenuCollection : CustomizationCollection
    {
        public TabletMenuCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>Inserts a copy of the menu with its cells before the given one, or at the end.</summary>
        public void Clone(TabletMenu source, TabletMenu insertBefore)
        {
            CopyBefore(source, insertBefore);
        }
    }
}
