// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One property of an object type: known by its dispatch id, or by its GUID for a dynamic
    /// property.
    /// </summary>
    [Serializable]
    public class ObjectProperty : ObjectPropertyBase
    {
        private int mDispid;
        private string mGuid;
        private bool mCompareByGuid;

        /// <summary>A property of the category, added to the category's property list.</summary>
        public ObjectProperty(ObjectPropertyBase category, string name) : base(category, name)
        {
            (category as ObjectPropertyCategory)?.PropertyList.Add(this);
        }

        /// <summary>A property of any element; the caller adds it to a list.</summary>
        public ObjectProperty(CustomizationElement parent, string name) : base(parent, name)
        {
        }

        public int dispid
        {
            get { return mDispid; }
            set { mDispid = value; }
        }

        public string guid
        {
            get { return mGuid; }
            set { mGuid = value; }
        }

        /// <summary>Whether the property is matched by its GUID rather than its dispatch id.</summary>
        public bool compareByGuid
        {
            get { return mCompareByGuid; }
            set { mCompareByGuid = value; }
        }
    }
}
