// Stand-in for the ZaldeLix CAD program's API (its runtime classes); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>
    /// A runtime class of the stand-in's class table (ClassTable): its name, DXF name and base
    /// class, the .NET type of its objects and what the property inspector reports for it.
    /// </summary>
    public class RXClass : RXObject
    {
        private readonly string mName;
        private readonly string mDxfName;
        private readonly RXClass mParent;
        private readonly Type mType;
        private readonly Func<RXObject> mFactory;

        internal RXClass(string name, RXClass parent, string dxfName, Type type, Func<RXObject> factory)
        {
            mName = name;
            mParent = parent;
            mDxfName = dxfName;
            mType = type;
            mFactory = factory;
        }

        public string Name
        {
            get { return mName; }
        }

        public string DxfName
        {
            get { return mDxfName; }
        }

        /// <summary>The base class, or null for the root.</summary>
        internal RXClass Parent
        {
            get { return mParent; }
        }

        /// <summary>The .NET type that stands for this class, if any.</summary>
        internal Type Type
        {
            get { return mType; }
        }

        /// <summary>The name the property inspector shows for objects of this class.</summary>
        internal string DisplayName { get; set; }

        /// <summary>Whether the property inspector leaves the class out of quick properties.</summary>
        internal bool IsVetoed { get; set; }

        /// <summary>The property categories of this class, without those of its bases.</summary>
        internal ClassTable.Category[] Categories { get; set; }

        /// <summary>The subtypes the property inspector knows for the class.</summary>
        internal ClassTable.Subtype[] Subtypes { get; set; }

        /// <summary>Whether this class is the given one or derives from it.</summary>
        public bool IsDerivedFrom(RXClass other)
        {
            for (RXClass c = this; c != null; c = c.mParent)
            {
                if (c == other)
                    return true;
            }
            return false;
        }

        /// <summary>A new object of this class, or null for an abstract class.</summary>
        public RXObject Create()
        {
            RXObject obj = mFactory?.Invoke();
            if (obj != null)
                obj.Class = this;
            return obj;
        }

        /// <summary>The protocol extension of the given class; the stand-in's classes carry none.</summary>
        public IntPtr QueryX(RXClass protocolClass)
        {
            return IntPtr.Zero;
        }
    }
}
