// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>A drawing entity; its runtime class says which kind (line, circle, ...).</summary>
    public class Entity : DBObject
    {
    }
}
