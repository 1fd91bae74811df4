/*
 * What the keyboard shortcut list reports to its listener through ShortcutKeyListEventArgs.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Action raised by ShortcutKeyListView.
    /// </summary>
    public enum ShortcutKeyListAction
    {
        /// <summary>The selected shortcut is to be deleted.</summary>
        Delete,
        /// <summary>A row was selected.</summary>
        Select,
        /// <summary>A row's keys were changed.</summary>
        Update
    }
}
