// Stand-in for the ZaldeLix CAD program's API (its property inspector); not part of the editor.
using EvnoTec.ZaldeLix.DatabaseServices;

namespace EvnoTec.ZaldeLix.Internal.PropertyInspector
{
    /// <summary>Helpers of the property inspector for its sample objects.</summary>
    public static class ObjectPropertyManagerPropertyUtility
    {
        /// <summary>Makes the block reference of that id stand for an external reference.</summary>
        public static void SetBlkRefToXref(ObjectId id)
        {
            BlockReference blockReference = Database.Lookup(id) as BlockReference;
            if (blockReference != null)
                blockReference.IsXref = true;
        }
    }
}
