// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar item that opens another toolbar (or, on a tool panel, another tool panel), named
    /// by its menu group and alias. Its name is the flyout's name.
    /// </summary>
    [Serializable]
    public class ToolbarFlyout : ToolbarItemBase
    {
        private string mDescription;
        private string mMenuGroup;
        private string mToolbarReference;
        private string mSmallImage;
        private string mLargeImage;
        private bool mUseOwnIcon;
        private bool mIsCircular;

        /// <summary>Inserts a flyout of the parent's menu group that opens nothing yet; -1 appends.</summary>
        public ToolbarFlyout(CustomizationElement parent, int index) : base(parent)
        {
            mMenuGroup = CustomizationSection?.MenuGroupName;
            InsertInto(parent, index);
        }

        /// <summary>Inserts a flyout that opens the toolbar with the alias in the menu group; -1 appends.</summary>
        public ToolbarFlyout(string name, string description, string menuGroup, string alias, CustomizationElement parent, int index) : base(parent)
        {
            base.Name = name;
            mDescription = description;
            mMenuGroup = menuGroup;
            mToolbarReference = alias;
            InsertInto(parent, index);
        }

        public string FlyoutName
        {
            get { return Name; }
            set { Name = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set
            {
                mDescription = value;
                SetIsModified();
            }
        }

        /// <summary>The name of the menu group whose toolbar the flyout opens.</summary>
        public string MenuGroup
        {
            get { return mMenuGroup; }
            set
            {
                mMenuGroup = value;
                SetIsModified();
            }
        }

        /// <summary>The alias of the toolbar the flyout opens, possibly qualified as "MENUGROUP.ALIAS".</summary>
        public string ToolbarReference
        {
            get { return mToolbarReference; }
            set
            {
                mToolbarReference = value;
                SetIsModified();
            }
        }

        /// <summary>ToolbarReference without the "MENUGROUP." qualifier.</summary>
        public string UnqualifiedAlias
        {
            get
            {
                string prefix = mMenuGroup + ".";
                if (mToolbarReference != null && !string.IsNullOrEmpty(mMenuGroup)
                    && mToolbarReference.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return mToolbarReference.Substring(prefix.Length);
                return mToolbarReference;
            }
        }

        /// <summary>Whether the flyout shows its own images rather than those of its toolbar's first button.</summary>
        public bool UseOwnIcon
        {
            get { return mUseOwnIcon; }
            set
            {
                mUseOwnIcon = value;
                SetIsModified();
            }
        }

        public string SmallImage
        {
            get { return mSmallImage; }
            set
            {
                mSmallImage = value;
                SetIsModified();
            }
        }

        public string LargeImage
        {
            get { return mLargeImage; }
            set
            {
                mLargeImage = value;
                SetIsModified();
            }
        }

        /// <summary>Set by the editor when the flyout opens a toolbar that already holds it.</summary>
        public bool IsCircular
        {
            get { return mIsCircular; }
            set { mIsCircular = value; }
        }
    }
}
