/*
 * The data of a property bag's get and set events: the property, its value and the bag. A handler
 * may replace the value, or mark the edit invalid so that the bag does not write it.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Handles the get and set events of a PropertyBag.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

    /// <summary>
    /// Data of a PropertyBag get or set event.
    /// </summary>
    public class PropertySpecEventArgs : System.EventArgs
    {
        /// <summary>
        /// The property being read or written.
        /// </summary>
        public PropertySpec Property { get; private set; }

        /// <summary>
        /// The value read or to be written.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The bag that raised the event.
        /// </summary>
        public PropertyBag Bag { get; private set; }

        /// <summary>
        /// Set by a check that rejects the value; a rejected value is not written.
        /// </summary>
        public bool Invalid { get; set; }

        public PropertySpecEventArgs(PropertySpec property, object value, PropertyBag bag)
        {
            Property = property;
            Value = value;
            Bag = bag;
        }
    }
}
