// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The slides of an image menu.</summary>
    [Serializable]
    public class ImageMenuItemCollection : CustomizationCollection
    {
        public ImageMenuItemCollection(ImageMenu owner) : base(owner)
        {
        }

        /// <summary>Inserts a copy of the slide before the given one, or at the end.</summary>
        public CustomizationElement Clone(ImageMenuItem source, ImageMenuItem insertBefore)
        {
            return CopyBefore(source, insertBefore);
        }
    }
}
