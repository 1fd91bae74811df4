/*
 * Checks a value before the property grid writes it. A PropertySpecWithMemberName creates its
 * validator from a type name with no arguments; the bag passes PropertySpecEventArgs.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Validates a property edit.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// True when the edit described by e (a PropertySpecEventArgs) may be written.
        /// </summary>
        bool isValid(System.EventArgs e);
    }
}
