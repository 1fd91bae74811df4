/*
 * What the command list reports to its listener: the action and the commands it concerns, each
 * named by its customization section and element id (or control name).
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Data of a CommandListControl event.
    /// </summary>
    public class CommandListEventArgs : System.EventArgs
    {
        public EventAction Action { get; private set; }

        /// <summary>
        /// The commands concerned; empty when the event names none, one entry when it names a single
        /// command.
        /// </summary>
        public SelectedUidList Uids { get; private set; }

        /// <summary>
        /// The single command concerned, or the first of Uids; null when there is none.
        /// </summary>
        public UidPair UidPair { get; private set; }

        public CommandListEventArgs(EventAction action)
            : this(action, (SelectedUidList)null)
        {
        }

        public CommandListEventArgs(EventAction action, SelectedUidList uids)
        {
            Action = action;
            Uids = uids ?? new SelectedUidList();
            UidPair = Uids.Count > 0 ? Uids[0] : null;
        }

        public CommandListEventArgs(EventAction action, UidPair uidPair)
        {
            Action = action;
            Uids = new SelectedUidList();
            if (uidPair != null)
            {
                Uids.Add(uidPair);
            }
            UidPair = uidPair;
        }
    }
}
