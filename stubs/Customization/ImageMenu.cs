// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An image tile menu of a menu group: its dialog title and its slides.</summary>
    [Serializable]
    public class ImageMenu : CustomizationElement
    {
        private string mDialogTitle;
        private ImageMenuItemCollection mImageMenuItems;

        /// <summary>Makes a menu and adds it to the group's image menus.</summary>
        public ImageMenu(MenuGroup menuGroup) : base(menuGroup)
        {
            menuGroup.ImageMenus.Add(this);
        }

        public new MenuGroup Parent
        {
            get { return base.Parent as MenuGroup; }
        }

        public string DialogTitle
        {
            get { return mDialogTitle; }
            set
            {
                mDialogTitle = value;
                SetIsModified();
            }
        }

        public ImageMenuItemCollection ImageMenuItems
        {
            get { return mImageMenuItems ?? (mImageMenuItems = new ImageMenuItemCollection(this)); }
        }
    }
}
