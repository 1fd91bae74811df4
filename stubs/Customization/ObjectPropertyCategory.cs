// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A category of an object type's properties (General, Geometry, ...). Its state is 1 when
    /// every property in it is set; setting it sets or clears them all.
    /// </summary>
    [Serializable]
    public class ObjectPropertyCategory : ObjectPropertyBase
    {
        private int mCategoryId;
        private PropertyCollection mPropertyList;

        /// <summary>A category of the object type, added to the type's property list.</summary>
        public ObjectPropertyCategory(ObjectType objectType, string name, int categoryId) : base(objectType, name)
        {
            mCategoryId = categoryId;
            objectType?.PropCollection.Add(this);
        }

        public int categoryId
        {
            get { return mCategoryId; }
            set { mCategoryId = value; }
        }

        /// <summary>The category's properties.</summary>
        public PropertyCollection PropertyList
        {
            get { return mPropertyList ?? (mPropertyList = new PropertyCollection(this)); }
        }

        public override int state
        {
            get
            {
                if (PropertyList.Count == 0)
                    return 0;
                foreach (ObjectPropertyBase property in PropertyList)
                {
                    if (property.state != 1)
                        return 0;
                }
                return 1;
            }
            set
            {
                foreach (ObjectPropertyBase property in PropertyList)
                    property.state = value;
                OnStateChanged();
            }
        }
    }
}
