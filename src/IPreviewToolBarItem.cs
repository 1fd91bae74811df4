/*
 * A control on the toolbar preview (button, combo box or separator) that stands for one item of the
 * previewed toolbar and can show a drop marker on either side.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar preview control and the toolbar item it shows.
    /// </summary>
    internal interface IPreviewToolBarItem
    {
        /// <summary>
        /// The toolbar item this control shows.
        /// </summary>
        ToolbarItemBase ToolbarItem { get; }

        /// <summary>
        /// The side on which the drop marker is drawn, or None.
        /// </summary>
        InsertionMarker InsertionMarker { get; set; }
    }
}
