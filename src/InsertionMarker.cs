/*
 * The side of a toolbar preview item on which the drop marker is drawn while something is dragged
 * over the preview.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Side of a preview toolbar item that shows the insertion marker.
    /// </summary>
    public enum InsertionMarker
    {
        None,
        Left,
        Right
    }
}
