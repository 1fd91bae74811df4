/*
 * A row of the command list or the keyboard shortcut list, read column by column so that the
 * lists can sort on any column.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A list row whose cell texts are read by column number.
    /// </summary>
    public interface IListItem
    {
        /// <summary>
        /// The text of the given column.
        /// </summary>
        string this[int index] { get; }
    }
}
