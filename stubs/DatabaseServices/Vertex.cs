// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>A vertex of a polyline or mesh.</summary>
    public class Vertex : Entity
    {
    }
}
