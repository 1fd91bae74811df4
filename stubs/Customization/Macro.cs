// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The content of a command: its name, macro string, help, images and alias. It belongs to a
    /// MenuMacro, whose ElementID is the command's id. A change flags the command as modified; a
    /// rename raises MenuGroup.MacroNameChanged and an image change ImageUpdated.
    /// </summary>
    [Serializable]
    public class Macro : CustomizationElement, IImageContainer
    {
        private string mCommand;
        private string mHelpString;
        private string mSmallImage;
        private string mLargeImage;
        private string mMacroAlia;
        private MacroType mType;
        private StringCollection mTags;
        private bool mModified;

        [field: NonSerialized]
        public event ImageUpdatedEventHandler ImageUpdated;

        internal Macro(MenuMacro parent, string name) : base(parent)
        {
            base.Name = name;
        }

        public new MenuMacro Parent
        {
            get { return base.Parent as MenuMacro; }
        }

        /// <summary>The command's name; a change raises MenuGroup.MacroNameChanged.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (base.Name == value)
                    return;
                base.Name = value;
                mModified = true;
                CustomizationSection?.MenuGroup?.OnMacroNameChanged(this);
            }
        }

        /// <summary>The macro string the command runs.</summary>
        public string Command
        {
            get { return mCommand; }
            set { mCommand = Changed(mCommand, value); }
        }

        public string HelpString
        {
            get { return mHelpString; }
            set { mHelpString = Changed(mHelpString, value); }
        }

        /// <summary>The command's shortcut alias.</summary>
        public string MacroAlia
        {
            get { return mMacroAlia; }
            set { mMacroAlia = Changed(mMacroAlia, value); }
        }

        /// <summary>The words the command is found by; never null. A new list flags the command as modified.</summary>
        public StringCollection Tags
        {
            get { return mTags ?? (mTags = new StringCollection()); }
            set
            {
                if (mTags == value)
                    return;
                mTags = value;
                mModified = true;
                SetIsModified();
            }
        }

        public string SmallImage
        {
            get { return mSmallImage; }
            set
            {
                if (mSmallImage == value)
                    return;
                mSmallImage = Changed(mSmallImage, value);
                ImageUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        public string LargeImage
        {
            get { return mLargeImage; }
            set
            {
                if (mLargeImage == value)
                    return;
                mLargeImage = Changed(mLargeImage, value);
                ImageUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The small image, made on each call; null when the command has none.</summary>
        public ImageSource SmallImageSource
        {
            get { return RibbonUtil.GetImageSource(CustomizationSection, null, mSmallImage, false, RibbonUtil.ImageColorTheme.Default, true); }
        }

        /// <summary>The large image, made on each call; null when the command has none.</summary>
        public ImageSource LargeImageSource
        {
            get { return RibbonUtil.GetImageSource(CustomizationSection, null, mLargeImage, true, RibbonUtil.ImageColorTheme.Default, true); }
        }

        public MacroType type
        {
            get { return mType; }
            set { mType = value; }
        }

        /// <summary>Whether the command was changed since it was made or last replaced.</summary>
        internal bool IsModified
        {
            get { return mModified; }
        }

        /// <summary>Called before the properties are edited; the stand-in keeps no undo copy, so there is nothing to prepare.</summary>
        public void prepForUpdate()
        {
        }

        /// <summary>Takes the whole content of the other macro, its modified state included.</summary>
        internal void CopyFrom(Macro other)
        {
            Name = other.Name;
            mCommand = other.mCommand;
            mHelpString = other.mHelpString;
            mMacroAlia = other.mMacroAlia;
            mType = other.mType;
            mTags = new StringCollection();
            foreach (string tag in other.Tags)
                mTags.Add(tag);
            SmallImage = other.mSmallImage;
            LargeImage = other.mLargeImage;
            mModified = other.mModified;
            SetIsModified();
        }

        private string Changed(string oldValue, string value)
        {
            if (oldValue != value)
            {
                mModified = true;
                SetIsModified();
            }
            return value;
        }
    }
}
