// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>How a ribbon gallery shows its items.</summary>
    public enum GalleryDisplayMode
    {
        ICON_AND_TEXT,
        MINI,
        MULTI_ROW,
        TEXT_ONLY
    }
}
