// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The property list of an object type (its categories) or of a category (its properties).
    /// </summary>
    [Serializable]
    public class PropertyCollection : CustomizationCollection
    {
        [NonSerialized] private bool mInitialized;

        public PropertyCollection(CustomizationElement owner) : base(owner)
        {
        }

        /// <summary>
        /// Whether the list was built from the running program in this session; a list read from
        /// a file holds the saved states only.
        /// </summary>
        public bool Initialized
        {
            get { return mInitialized; }
            set { mInitialized = value; }
        }

        public new ObjectPropertyBase this[int index]
        {
            get { return (ObjectPropertyBase)List[index]; }
        }

        public int Add(ObjectProperty property)
        {
            return base.Add(property);
        }

        /// <summary>The property of that name in the category with that id, or null.</summary>
        public ObjectPropertyBase FindWithNameAndCatid(string name, int categoryId)
        {
            foreach (object item in List)
            {
                ObjectPropertyCategory category = item as ObjectPropertyCategory;
                if (category == null || category.categoryId != categoryId)
                    continue;
                foreach (ObjectPropertyBase property in category.PropertyList)
                {
                    if (property.Name == name)
                        return property;
                }
            }
            return null;
        }

        /// <summary>The property with that GUID, in this list or in one of its categories, or null.</summary>
        public ObjectPropertyBase FindWithGUID(string guid)
        {
            foreach (object item in List)
            {
                ObjectProperty property = item as ObjectProperty;
                if (property != null && string.Equals(property.guid, guid, StringComparison.OrdinalIgnoreCase))
                    return property;
                ObjectPropertyBase found = (item as ObjectPropertyCategory)?.PropertyList.FindWithGUID(guid);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Whether any property in this list or its categories is set.</summary>
        public bool AnyPropsSelected()
        {
            foreach (object item in List)
            {
                if (item is ObjectProperty && ((ObjectProperty)item).state == 1)
                    return true;
                ObjectPropertyCategory category = item as ObjectPropertyCategory;
                if (category != null && category.PropertyList.AnyPropsSelected())
                    return true;
            }
            return false;
        }
    }
}
