/*
 * Keeps a registry of command images, each identified by an image id plus the menu group name of
 * the customization section that owns it, and renders those images as WPF image sources or
 * bitmaps. AddImage appends an item to the shared ImageList and records that item's position in a
 * hashtable under the key built by ImageKey, so a lookup by composite key becomes a list index.
 * The rendering methods resolve a group name to its CustomizationSection by searching the main
 * customization file and then the partial documents, and pass section, file name and image id to
 * RibbonUtil. Both static collections are shared by the whole process and must be changed
 * together.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region [using]

    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Media;
    using Ribbon;
    using Windows.Data;

    #endregion

    /// <summary>
    ///  Summary description for ImageManager.
    /// </summary>
    internal class ImageManager
    {
        public static ImageList                     ImageList { get { return mImageList; } }

        /// <summary>
        /// Maps each composite key from ImageKey to the index of its item in mImageList; keys are
        /// compared through Util.CaseInsensitiveComparer.
        /// </summary>
        private static Hashtable                    mImages = new Hashtable(new Util.CaseInsensitiveComparer());
        private static ImageList                    mImageList = new ImageList();

        public static void AddImage(string imageId, string groupName)
        {
            AddImage(imageId, GetCustSectionByGroupName(groupName));
        }
        
        /// <summary>
        /// Null sections are ignored, and a key that is already present keeps its first index, so
        /// registering the same image again never grows the list.
        /// </summary>
        public static void AddImage(string imageId, CustomizationSection custSection)
        {
            if (null == custSection)
                return;

            if (null == mImageList)
            {
                mImageList = new ImageList();
            }

            if (null == mImages)
            {
                mImages = new Hashtable(new Util.CaseInsensitiveComparer());
            }

            string hashKey = ImageKey(imageId, custSection.MenuGroupName);
            if (!mImages.ContainsKey(hashKey))
            {
                // Reading Count before the Add gives the index the new item will occupy: with 3
                // items registered, "Main|Copy" maps to 3 and its item lands at position 3.
                mImages.Add(hashKey, mImageList.Count);
                mImageList.Add(new ImageListItem(imageId, custSection));
            }
        }

        public static bool ContainsImage(string imageId, string groupName)
        {
            return (null != mImages) && (mImages.ContainsKey(ImageKey(imageId, groupName)));
        }
        
        public static int IndexOf(string imageId, string groupName)
        {
            string hashKey = ImageKey(imageId, groupName);
            if ((null != mImages) && (mImages.ContainsKey(hashKey)))
                return (int)mImages[hashKey];
            else
                return -1;
        }

        /// <summary>
        /// The group name comes first, so ImageKey("Copy", "Main") gives "Main|Copy"; a null group
        /// gives "|Copy" because string concatenation treats null as empty.
        /// </summary>
        public static string ImageKey(string imageId, string groupName)
        {
            return (groupName + "|" + imageId);
        }

        public static Bitmap GetBitmap(string imageNameWithGroupName, bool useSmall = true, bool returnNull = false)
        {
            ImageSource imageSource = GetImageSoure(imageNameWithGroupName, useSmall, returnNull);
            return RibbonUtil.ImageSourceToBitmap(imageSource);
        }

        public static Bitmap GetBitmap(string imageId, string groupName, bool useSmall = true, bool returnNull = false)
        {
            CustomizationSection custSection = GetCustSectionByGroupName(groupName);

            // Only this overload tries a bitmap from the section's file first; it falls back to
            // the RibbonUtil image source only when that call returns null.
            Bitmap bitmap = ZwResourceCenter.GetBitmapFromFile(custSection, custSection?.FileName, imageId);
            if (null != bitmap)
                return bitmap;

            ImageSource imageSource = GetImageSoure(imageId, groupName, useSmall, returnNull);
            return RibbonUtil.ImageSourceToBitmap(imageSource);
        }

        public static Bitmap GetBitmap(string imageId, CustomizationSection custSection, bool useSmall = true, bool returnNull = false)
        {
            ImageSource imageSource = GetImageSoure(imageId, custSection, useSmall, returnNull);
            return RibbonUtil.ImageSourceToBitmap(imageSource);
        }

        /// <summary>
        /// Expects a composite key as produced by ImageKey; if that key was never registered, both
        /// the image id and the section come back null.
        /// </summary>
        public static ImageSource GetImageSoure(string imageNameWithGroupName, bool useSmall = true, bool returnNull = false)
        {
            string imageId = GetImageNameWithoutGroupName(imageNameWithGroupName);
            CustomizationSection custSection = GetImageCustSection(imageNameWithGroupName);

            // The RibbonUtil flag is the inverse of useSmall, and every overload renders with the
            // light color theme.
            return RibbonUtil.GetImageSource(custSection, custSection?.FileName, imageId, !useSmall, RibbonUtil.ImageColorTheme.Light, returnNull);
        }

        public static ImageSource GetImageSoure(string imageId, string groupName, bool useSmall = true, bool returnNull = false)
        {
            CustomizationSection custSection = GetCustSectionByGroupName(groupName);
            return RibbonUtil.GetImageSource(custSection, custSection?.FileName, imageId, !useSmall, RibbonUtil.ImageColorTheme.Light, returnNull);
        }

        public static ImageSource GetImageSoure(string imageId, CustomizationSection custSection, bool useSmall = true, bool returnNull = false)
        {
            return RibbonUtil.GetImageSource(custSection, custSection?.FileName, imageId, !useSmall, RibbonUtil.ImageColorTheme.Light, returnNull);
        }

        public static string GetImageNameWithoutGroupName(string imageNameWithGroupName)
        {
            if ((null == mImages) || (null == mImageList) || string.IsNullOrEmpty(imageNameWithGroupName))
                return null;

            if (!mImages.ContainsKey(imageNameWithGroupName))
                return null;

            // The plain image name is read from the stored item, not recovered by splitting the
            // key at "|".
            return mImageList[(int)mImages[imageNameWithGroupName]]?.ImageName;
        }

        public static string GetImageGroupName(string imageNameWithGroupName)
        {
            if ((null == mImages) || (null == mImageList) || string.IsNullOrEmpty(imageNameWithGroupName))
                return null;

            if (!mImages.ContainsKey(imageNameWithGroupName))
                return null;

            return mImageList[(int)mImages[imageNameWithGroupName]]?.GroupName;
        }

        public static CustomizationSection GetImageCustSection(string imageNameWithGroupName)
        {
            string groupName = ImageManager.GetImageGroupName(imageNameWithGroupName);
            return ImageManager.GetCustSectionByGroupName(groupName);
        }

        /// <summary>
        /// Matching ignores case, as the image registry does; the main file is checked before the
        /// partial documents, and among partials the first match in enumeration order wins.
        /// </summary>
        public static CustomizationSection GetCustSectionByGroupName(string groupName)
        {
            if (string.IsNullOrEmpty(groupName) || null == Document.MainCuiFile)
                return null;

            if (string.Equals(groupName, Document.MainCuiFile.MenuGroupName, StringComparison.OrdinalIgnoreCase))
                return Document.MainCuiFile;

            if (null == Document.PartialDocuments)
                return null;

            foreach (Document doc in Document.PartialDocuments)
            {
                if (string.Equals(groupName, doc?.CUIFile?.MenuGroupName, StringComparison.OrdinalIgnoreCase))
                    return doc.CUIFile;
            }
            return null;
        }

        public static void Clear()
        {
            // Clearing both collections together keeps every stored index pointing at the right
            // list position.
            mImageList.Clear();
            mImages.Clear();
        }
    }
}
