// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Base of every element of a ribbon panel, tab or quick access toolbar: its text, images,
    /// key tip and the id of the host control it stands for.
    /// </summary>
    [Serializable]
    public class RibbonItem : CustomizationElement
    {
        private string mId;
        private string mText;
        private string mLargeImage;
        private string mSmallImage;
        private string mKeyTip;
        private bool mIsHiddenInEditor;

        /// <summary>Gives the item a new id; the editor makes copies this way before CopyFrom.</summary>
        protected RibbonItem() : base(null)
        {
        }

        protected RibbonItem(CustomizationElement parent) : base(parent)
        {
        }

        /// <summary>
        /// The id of the host control a ribbon control stands for; an item that was given none
        /// answers its element id.
        /// </summary>
        public string Id
        {
            get { return mId ?? ElementID; }
            set { mId = value; }
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        public string LargeImage
        {
            get { return mLargeImage; }
            set { mLargeImage = value; }
        }

        public string SmallImage
        {
            get { return mSmallImage; }
            set { mSmallImage = value; }
        }

        public string KeyTip
        {
            get { return mKeyTip; }
            set { mKeyTip = value; }
        }

        /// <summary>Items kept in the file that the editor shows no node for.</summary>
        public bool IsHiddenInEditor
        {
            get { return mIsHiddenInEditor; }
            set { mIsHiddenInEditor = value; }
        }

        /// <summary>
        /// Takes the settable state of another ribbon item (not its element id); subclasses add
        /// their own state and what they take from macros. Flags the item modified.
        /// </summary>
        public virtual void CopyFrom(CustomizationElement source)
        {
            RibbonItem item = source as RibbonItem;
            if (item == null || item == this)
                return;
            Name = item.Name;
            mId = item.mId;
            mText = item.mText;
            mLargeImage = item.mLargeImage;
            mSmallImage = item.mSmallImage;
            mKeyTip = item.mKeyTip;
            mIsHiddenInEditor = item.mIsHiddenInEditor;
            SetIsModified();
        }

        /// <summary>
        /// The id under which this item's file knows the macro: a macro of another file is first
        /// copied into this item's file.
        /// </summary>
        protected string AdoptMacro(MenuMacro menuMacro)
        {
            if (menuMacro == null)
                return null;
            CustomizationSection section = CustomizationSection;
            if (section != null && menuMacro.CustomizationSection != null && menuMacro.CustomizationSection != section)
                menuMacro = section.CloneMenuMacro(menuMacro, false) ?? menuMacro;
            return menuMacro.ElementID;
        }
    }
}
