/*
 * One registered command image: its image id and the customization section that owns it.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// An image id together with its customization section.
    /// </summary>
    internal class ImageListItem
    {
        private CustomizationSection mCustSection;

        public string ImageName { get; private set; }

        /// <summary>
        /// The menu group name of the owning section, read when asked, so that it follows a rename.
        /// </summary>
        public string GroupName
        {
            get
            {
                return mCustSection?.MenuGroupName;
            }
        }

        public ImageListItem(string imageName, CustomizationSection custSection)
        {
            ImageName = imageName;
            mCustSection = custSection;
        }
    }
}
