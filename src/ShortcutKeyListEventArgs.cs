/*
 * What the keyboard shortcut list reports to its listener: the action and the row's element.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Data of a ShortcutKeyListView event.
    /// </summary>
    public class ShortcutKeyListEventArgs : System.EventArgs
    {
        public ShortcutKeyListAction Action { get; private set; }

        /// <summary>
        /// Section and id of the row's element.
        /// </summary>
        public UidPair UidPair { get; private set; }

        public ShortcutKeyListEventArgs(ShortcutKeyListAction action, UidPair uidPair)
        {
            Action = action;
            UidPair = uidPair;
        }
    }
}
