/*
 * What the command list reports to its listener through CommandListEventArgs.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Action raised by CommandListControl and CommandListView.
    /// </summary>
    public enum EventAction
    {
        /// <summary>A new command is wanted.</summary>
        New,
        /// <summary>Commands were dropped on the list from elsewhere.</summary>
        Dropped,
        /// <summary>Commands were selected.</summary>
        Selected,
        /// <summary>A command was double-clicked, or a new copy is to be edited.</summary>
        DoubleClick,
        /// <summary>The command is to be found in the tree.</summary>
        Find,
        /// <summary>The command is to replace the one in the tree.</summary>
        Replace,
        /// <summary>The command was renamed in the list.</summary>
        Rename,
        /// <summary>The command is to be edited.</summary>
        Edit,
        /// <summary>The built-in command is to be reset to its default.</summary>
        Reset,
        /// <summary>The selected commands are to be deleted.</summary>
        Delete
    }
}
