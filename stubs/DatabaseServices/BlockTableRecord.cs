// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>A block: a named list of entities, such as model space.</summary>
    public class BlockTableRecord : DBObject
    {
        private readonly List<Entity> mEntities = new List<Entity>();
        private string mName;

        /// <summary>The name of the model space block.</summary>
        public static string ModelSpace
        {
            get { return "*Model_Space"; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>Adds the entity to this block and to the block's database; returns its new id.</summary>
        public ObjectId AppendEntity(Entity entity)
        {
            if (Database == null)
                throw new EvnoTec.ZaldeLix.Runtime.Exception("The block is not in a database.");
            ObjectId id = Database.Register(entity);
            entity.Owner = this;
            mEntities.Add(entity);
            return id;
        }

        internal override void RemoveOwned(DBObject obj)
        {
            mEntities.Remove(obj as Entity);
        }
    }
}
