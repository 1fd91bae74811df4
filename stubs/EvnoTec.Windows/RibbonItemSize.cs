// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>The size of a ribbon item.</summary>
    public enum RibbonItemSize
    {
        Standard,
        Large
    }
}
