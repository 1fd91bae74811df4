// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>How a transaction opens an object.</summary>
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }
}
