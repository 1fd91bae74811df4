/*
 * What the property pane reports to its listener through PropertyEventArgs.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Action raised by PropertyControl.
    /// </summary>
    public enum PropertyEventAction
    {
        /// <summary>The element's properties were reset to their defaults.</summary>
        ResetDefaults
    }
}
