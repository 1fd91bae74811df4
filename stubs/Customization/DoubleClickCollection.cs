// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The double-click actions of a menu group.</summary>
    [Serializable]
    public class DoubleClickCollection : CustomizationCollection
    {
        public DoubleClickCollection(MenuGroup owner) : base(owner)
        {
        }

        public new DoubleClickAction this[int index]
        {
            get { return (DoubleClickAction)List[index]; }
        }

        /// <summary>Inserts a copy of the action, with its command, before the given one or at the end.</summary>
        public object Clone(DoubleClickAction source, DoubleClickAction insertBefore)
        {
            return CopyBefore(source, insertBefore);
        }
    }
}
