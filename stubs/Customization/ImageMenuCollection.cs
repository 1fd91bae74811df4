// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The image menus of a menu group.</summary>
    [Serializable]
    public class ImageMenuCollection : CustomizationCollection
    {
        public ImageMenuCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>Inserts a copy of the menu with its slides before the given one; a name clash is handled as the action says.</summary>
        public CustomizationElement Clone(ImageMenu source, ImageMenu insertBefore, ref ContainerCloneAction action)
        {
            return CloneElement(source, insertBefore, ref action);
        }
    }
}
