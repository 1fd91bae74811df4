// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using System;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>
    /// A drawing database: a block table that holds model space, and the objects added to it,
    /// each with an id that its transactions resolve.
    /// </summary>
    public class Database : IDisposable
    {
        private static readonly Dictionary<IntPtr, DBObject> sObjects = new Dictionary<IntPtr, DBObject>();
        private static long sLastHandle;
        private readonly ObjectId mBlockTableId;
        private readonly TransactionManager mTransactionManager;

        /// <summary>A new, empty drawing: a block table with model space.</summary>
        public Database()
        {
            mTransactionManager = new TransactionManager(this);
            BlockTable blockTable = new BlockTable();
            mBlockTableId = Register(blockTable);
            blockTable.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
        }

        public ObjectId BlockTableId
        {
            get { return mBlockTableId; }
        }

        public TransactionManager TransactionManager
        {
            get { return mTransactionManager; }
        }

        /// <summary>Gives the object a new id in this database.</summary>
        internal ObjectId Register(DBObject obj)
        {
            ObjectId id;
            lock (sObjects)
            {
                id = new ObjectId(new IntPtr(++sLastHandle));
                sObjects[id.Handle] = obj;
            }
            obj.SetDatabase(this, id);
            return id;
        }

        /// <summary>Drops the objects of this database from the id table.</summary>
        public void Dispose()
        {
            lock (sObjects)
            {
                foreach (KeyValuePair<IntPtr, DBObject> entry in new List<KeyValuePair<IntPtr, DBObject>>(sObjects))
                {
                    if (entry.Value.Database == this)
                        sObjects.Remove(entry.Key);
                }
            }
        }

        /// <summary>The object of that id, else null.</summary>
        internal static DBObject Lookup(ObjectId id)
        {
            DBObject obj;
            lock (sObjects)
            {
                return !id.IsNull && sObjects.TryGetValue(id.Handle, out obj) ? obj : null;
            }
        }
    }
}
