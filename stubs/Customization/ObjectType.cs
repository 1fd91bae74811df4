// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A kind of drawing object (a runtime class such as AcDbLine) in the quick-properties or
    /// rollover-tooltip list, with its property categories and, for a 3D solid, its subtypes.
    /// </summary>
    [Serializable]
    public class ObjectType : CustomizationElement
    {
        #region Fields
        private string mClassName;
        private string mDisplayName;
        private bool mIsEntityType;
        private int mState;
        private PropertyCollection mPropCollection;
        private List<ObjectSubtype> mSubtypeList = new List<ObjectSubtype>();
        [NonSerialized] private bool mHidden;
        [NonSerialized] private bool mDisabled;
        [NonSerialized] private bool mOverridden;
        [NonSerialized] private bool mAnyPropertySelected;
        [NonSerialized] private string mOverrideMenuName;
        [NonSerialized] private bool mGenerationAsked;
        #endregion

        /// <summary>
        /// A new type, added to the menu group's rollover-tooltip list when isRolloverTooltip is
        /// set, else to its quick-properties list.
        /// </summary>
        public ObjectType(MenuGroup menuGroup, string className, string displayName, bool isRolloverTooltip)
            : this(null, className, displayName)
        {
            if (menuGroup != null)
                (isRolloverTooltip ? menuGroup.RolloverTooltipObjectTypes : menuGroup.QuickPropertiesObjectTypes).Add(this);
        }

        /// <summary>A type that belongs to the parent and is added to no list.</summary>
        protected ObjectType(CustomizationElement parent, string className, string displayName)
        {
            mClassName = className;
            mDisplayName = displayName;
            mIsEntityType = true;
            Parent = parent;
            ElementID = NewElementID();
        }

        #region Properties
        /// <summary>The runtime class name, such as AcDbLine.</summary>
        public string ClassName
        {
            get { return mClassName; }
            set { mClassName = value; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }

        /// <summary>Whether the type is a drawing entity class (not, say, a feature class).</summary>
        public bool IsEntityType
        {
            get { return mIsEntityType; }
            set { mIsEntityType = value; }
        }

        public int state
        {
            get { return mState; }
            set { mState = value; }
        }

        /// <summary>Whether the type is listed; the general AcDbEntity type is not.</summary>
        public bool IsVisible
        {
            get { return !mHidden; }
            set { mHidden = !value; }
        }

        /// <summary>Whether the running program knows the type's class.</summary>
        public bool isEnabled
        {
            get { return !mDisabled; }
            set { mDisabled = !value; }
        }

        /// <summary>Whether a file loaded later defines the type again.</summary>
        public bool isOverridden
        {
            get { return mOverridden; }
            set { mOverridden = value; }
        }

        public bool isAnyPropertySelected
        {
            get { return mAnyPropertySelected; }
            set { mAnyPropertySelected = value; }
        }

        /// <summary>The menu group whose definition of the type is in force.</summary>
        public string OverrideMenuName
        {
            get { return mOverrideMenuName; }
            set { mOverrideMenuName = value; }
        }

        public List<ObjectSubtype> SubtypeList
        {
            get { return mSubtypeList ?? (mSubtypeList = new List<ObjectSubtype>()); }
        }

        /// <summary>
        /// The type's property categories. When the list is first needed in a session and is
        /// empty, the editor is asked (through IInternalHostServices) to build it from the running
        /// program, while IsParsing is set; a list read from a file keeps its saved content.
        /// </summary>
        public PropertyCollection PropCollection
        {
            get
            {
                if (mPropCollection == null)
                    mPropCollection = new PropertyCollection(this);
                if (!mGenerationAsked && !mPropCollection.Initialized && mPropCollection.Count == 0)
                {
                    mGenerationAsked = true;
                    IInternalHostServices services = CustomizationSection.HostServices as IInternalHostServices;
                    if (services != null)
                    {
                        bool parsing = CustomizationSection.IsParsing;
                        CustomizationSection.IsParsing = true;
                        try
                        {
                            services.GeneratePropertyCollection(this);
                        }
                        finally
                        {
                            CustomizationSection.IsParsing = parsing;
                        }
                    }
                }
                return mPropCollection;
            }
        }
        #endregion
    }
}
