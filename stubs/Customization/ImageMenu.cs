// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An image tile menu of a menu group: its dialog title and its slides.</summary>
    [Serializable]
    public class ImageMenu : CustomizationElement
    {
        private string mDialogTitle;
        private ImageMenuItemCollection mImageMenuItems;

        /// <summary>Makes a menu with a free title ("ImageMenu1"...) and adds it to the group's image menus.</summary>
        public ImageMenu(MenuGroup menuGroup) : base(menuGroup)
        {
            mDialogTitle = MenuContainers.FreeName("ImageMenu", title => !menuGroup.ImageMenus.Cast<ImageMenu>().Any(menu => string.Equals(menu.DialogTitle, title, StringComparison.OrdinalIgnoreCase)));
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
