// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>The blocks of a database, found by name.</summary>
    public class BlockTable : DBObject
    {
        private readonly List<BlockTableRecord> mRecords = new List<BlockTableRecord>();
        private int mAnonymousCount;

        /// <summary>The id of the block of that name; null when there is none.</summary>
        public ObjectId this[string name]
        {
            get
            {
                BlockTableRecord record = mRecords.Find(r => r.Name == name);
                return record == null ? ObjectId.Null : record.Id;
            }
        }

        /// <summary>Adds the block to the table and the database; the name "*U" gets a number of its own.</summary>
        public ObjectId Add(BlockTableRecord record)
        {
            if (record.Name == "*U")
                record.Name = "*U" + (++mAnonymousCount);
            ObjectId id = Database.Register(record);
            record.Owner = this;
            mRecords.Add(record);
            return id;
        }

        internal override void RemoveOwned(DBObject obj)
        {
            mRecords.Remove(obj as BlockTableRecord);
        }
    }
}
