// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using System;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>
    /// A transaction on a database. It opens the database's objects by id and keeps the objects
    /// newly created in it: Commit keeps them (a nested transaction hands them to the one around
    /// it), Abort, or disposing without Commit, erases them.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Database mDatabase;
        private readonly TransactionManager mManager;
        private readonly Transaction mOuter;
        private readonly List<DBObject> mCreated = new List<DBObject>();
        private bool mEnded;

        internal Transaction(Database database, TransactionManager manager, Transaction outer)
        {
            mDatabase = database;
            mManager = manager;
            mOuter = outer;
        }

        /// <summary>The object of that id in this transaction's database; throws when there is none.</summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            DBObject obj = Database.Lookup(id);
            if (obj == null || obj.IsErased || obj.Database != mDatabase)
                throw new EvnoTec.ZaldeLix.Runtime.Exception("The object is not in the database.");
            return obj;
        }

        /// <summary>Keeps the object as created in this transaction, so that Abort erases it.</summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (add && obj != null && !mCreated.Contains(obj))
                mCreated.Add(obj);
        }

        public void Commit()
        {
            if (mEnded)
                return;
            if (mOuter != null && !mOuter.mEnded)
                mOuter.mCreated.AddRange(mCreated);
            mCreated.Clear();
            End();
        }

        public void Abort()
        {
            if (mEnded)
                return;
            for (int i = mCreated.Count - 1; i >= 0; i--)
                mCreated[i].Erase();
            mCreated.Clear();
            End();
        }

        public void Dispose()
        {
            Abort();
        }

        private void End()
        {
            mEnded = true;
            mManager.Ended(this);
        }
    }
}
