// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>An insert of a block; it can be turned into an external reference.</summary>
    public class BlockReference : Entity
    {
        private ObjectId mBlockTableRecord;
        private bool mIsXref;

        /// <summary>The block it inserts.</summary>
        public ObjectId BlockTableRecord
        {
            get { return mBlockTableRecord; }
            set { mBlockTableRecord = value; }
        }

        /// <summary>Whether it stands for an external reference.</summary>
        internal bool IsXref
        {
            get { return mIsXref; }
            set { mIsXref = value; }
        }
    }
}
