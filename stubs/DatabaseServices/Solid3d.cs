// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>A 3D solid; shaped as one of its subtypes by the property inspector's CreateDummySolid.</summary>
    public class Solid3d : Entity
    {
        private int mSubtypeIndex = -1;

        /// <summary>The position of the solid's subtype in the class's subtype list, or -1.</summary>
        internal int SubtypeIndex
        {
            get { return mSubtypeIndex; }
            set { mSubtypeIndex = value; }
        }
    }
}
