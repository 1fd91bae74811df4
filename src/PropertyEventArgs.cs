/*
 * What PropertyControl reports to its listener: the action and the element it concerns, named by
 * its customization section and element id.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Data of a PropertyControl event.
    /// </summary>
    public class PropertyEventArgs : System.EventArgs
    {
        public PropertyEventAction Action { get; private set; }

        /// <summary>
        /// The section that holds the element.
        /// </summary>
        public CustomizationSection CustSection { get; private set; }

        /// <summary>
        /// The ElementID of the element.
        /// </summary>
        public string ElementID { get; private set; }

        public PropertyEventArgs(PropertyEventAction action, CustomizationSection custSection, string elementID)
        {
            Action = action;
            CustSection = custSection;
            ElementID = elementID;
        }
    }
}
