// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The lines of a screen menu.</summary>
    [Serializable]
    public class ScreenMenuItemCollection : CustomizationCollection
    {
        public ScreenMenuItemCollection(ScreenMenu owner) : base(owner)
        {
        }

        /// <summary>Inserts a copy of the line before the given one, or at the end.</summary>
        public CustomizationElement Clone(ScreenMenuItem source, ScreenMenuItem insertBefore)
        {
            return CopyBefore(source, insertBefore);
        }
    }
}
