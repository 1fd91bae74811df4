// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>An object that lives in a database once it is added there.</summary>
    public class DBObject : RXObject
    {
        private ObjectId mId;
        private Database mDatabase;
        private bool mErased;

        /// <summary>The object's id; null until it is added to a database.</summary>
        public ObjectId Id
        {
            get { return mId; }
        }

        internal Database Database
        {
            get { return mDatabase; }
        }

        internal bool IsErased
        {
            get { return mErased; }
        }

        /// <summary>Gives the object its id in the database.</summary>
        internal void SetDatabase(Database database, ObjectId id)
        {
            mDatabase = database;
            mId = id;
        }

        /// <summary>Marks the object erased and takes it out of its owner.</summary>
        internal virtual void Erase()
        {
            mErased = true;
            Owner?.RemoveOwned(this);
        }

        /// <summary>The object that holds this one (a block table or a block table record).</summary>
        internal DBObject Owner { get; set; }

        internal virtual void RemoveOwned(DBObject obj)
        {
        }
    }
}
