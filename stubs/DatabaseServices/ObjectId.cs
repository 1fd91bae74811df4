// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>
    /// The id of an object in a database. A zero id is null; an id is valid while its object is
    /// not erased.
    /// </summary>
    public struct ObjectId
    {
        private readonly IntPtr mHandle;

        public ObjectId(IntPtr handle)
        {
            mHandle = handle;
        }

        public static ObjectId Null
        {
            get { return new ObjectId(IntPtr.Zero); }
        }

        public bool IsNull
        {
            get { return mHandle == IntPtr.Zero; }
        }

        public bool IsValid
        {
            get
            {
                DBObject obj = Database.Lookup(this);
                return obj != null && !obj.IsErased;
            }
        }

        internal IntPtr Handle
        {
            get { return mHandle; }
        }
    }
}
