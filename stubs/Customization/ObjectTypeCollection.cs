// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A menu group's list of object types for quick properties or rollover tooltips.</summary>
    [Serializable]
    public class ObjectTypeCollection : MenuGroupItemsCollection
    {
        public ObjectTypeCollection(MenuGroup owner) : base(owner)
        {
        }

        public new ObjectType this[int index]
        {
            get { return (ObjectType)List[index]; }
        }

        /// <summary>The first type of that class name, or null.</summary>
        public ObjectType FindWithName(string className)
        {
            foreach (object item in List)
            {
                ObjectType objectType = item as ObjectType;
                if (objectType != null && objectType.ClassName == className)
                    return objectType;
            }
            return null;
        }

        /// <summary>Inserts a copy of the type, with its properties and subtypes, before the given one or at the end.</summary>
        public void Clone(ObjectType source, object insertBefore)
        {
            CopyBefore(source, insertBefore);
        }

        /// <summary>Orders the types by display name.</summary>
        public void SortByDisplayName()
        {
            InnerList.Sort(new DisplayNameComparer());
        }

        /// <summary>Compares object types by display name.</summary>
        private sealed class DisplayNameComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return string.Compare((x as ObjectType)?.DisplayName, (y as ObjectType)?.DisplayName, StringComparison.CurrentCulture);
            }
        }
    }
}
