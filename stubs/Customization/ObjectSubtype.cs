// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A subtype of an object type (a 3D solid's box, cylinder, ...), known by the GUID the
    /// property inspector gives it. It belongs to its parent type; the caller adds it to the
    /// parent's SubtypeList.
    /// </summary>
    [Serializable]
    public class ObjectSubtype : ObjectType
    {
        private string mGUID;

        public ObjectSubtype(MenuGroup menuGroup, string className, string displayName, string guid, ObjectType parentObjectType)
            : base((CustomizationElement)parentObjectType ?? menuGroup, className, displayName)
        {
            mGUID = guid;
        }

        public string GUID
        {
            get { return mGUID; }
            set { mGUID = value; }
        }

        /// <summary>The type whose subtype this is (the element's parent).</summary>
        public ObjectType ParentObjectType
        {
            get { return Parent as ObjectType; }
            set { Parent = value; }
        }
    }
}
