/*
 * The list of registered command images that ImageManager keeps; ImageManager maps each image's
 * key to its position here.
 */
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Typed list of ImageListItem.
    /// </summary>
    internal class ImageList : CollectionBase
    {
        public ImageListItem this[int index]
        {
            get
            {
                return (ImageListItem)List[index];
            }
        }

        public void Add(ImageListItem item)
        {
            List.Add(item);
        }
    }
}
