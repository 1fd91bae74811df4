/*
 * The category box above the command list. CommandListControl fills it with 17 fixed categories;
 * this class adds one entry per menu group whose commands form their own category (a "vertical"
 * group), inserted as a block in front of the last three fixed entries, and turns the selection
 * into the CommandListFilter that the list is filtered with.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Combo box of command categories.
    /// </summary>
    public class CommandTypeComoBox : ComboBox
    {
        /// <summary>
        /// Index at which the menu group entries begin: after the fixed entries 0 to 13 and before
        /// the fixed entries 14 to 16, the last of which is Legacy.
        /// </summary>
        private const int FirstVerticalIndex = 14;

        /// <summary>
        /// Combo index of the Legacy entry when no menu group entry is present.
        /// </summary>
        private const int LegacyIndex = 16;

        /// <summary>
        /// The names of the menu group entries, in their order in the box; the n-th one filters on
        /// CommandListFilter.verticalCommandGroup(n).
        /// </summary>
        private List<string> mCommandTypeNames = new List<string>();

        /// <summary>
        /// Whether the selected category lists toolbar or ribbon controls.
        /// </summary>
        internal bool ControlsIncludedInFilter
        {
            get
            {
                return filter().IncludeControls;
            }
        }

        /// <summary>
        /// The filter of the selected category. With nothing selected it lists all commands.
        /// </summary>
        internal CommandListFilter filter()
        {
            return new CommandListFilter(SelectedIndex, FirstVerticalIndex, mCommandTypeNames.Count);
        }

        /// <summary>
        /// Selects the first entry, all commands.
        /// </summary>
        internal void Reset()
        {
            SelectedIndex = 0;
        }

        /// <summary>
        /// Selects the Legacy entry, which the menu group entries push down.
        /// </summary>
        internal void SetToLegacy()
        {
            SelectedIndex = LegacyIndex + mCommandTypeNames.Count;
        }

        /// <summary>
        /// Returns the command type of the menu group's entry, adding the entry after the other
        /// group entries when the group has none yet.
        /// </summary>
        internal CommandListFilter.CommandType addCommandType(string commandTypeName)
        {
            int index = mCommandTypeNames.IndexOf(commandTypeName);
            if (index < 0)
            {
                index = mCommandTypeNames.Count;
                mCommandTypeNames.Add(commandTypeName);
                Items.Insert(FirstVerticalIndex + index, commandTypeName);
            }
            return CommandListFilter.verticalCommandGroup(index);
        }

        /// <summary>
        /// Renames a menu group's entry; a null new name removes it. The selection stays on the
        /// same index.
        /// </summary>
        internal void modifyCommandType(string oldName, string newName)
        {
            if (newName == null)
            {
                removeCommandType(oldName);
                return;
            }
            int index = mCommandTypeNames.IndexOf(oldName);
            if (index < 0)
            {
                return;
            }
            int selectedIndex = SelectedIndex;
            mCommandTypeNames[index] = newName;
            Items[FirstVerticalIndex + index] = newName;
            SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Removes a menu group's entry; the entries after it then stand for the command types
        /// one lower, so the list is to be rebuilt. A removed selection falls back to all commands.
        /// </summary>
        internal void removeCommandType(string commandTypeName)
        {
            int index = mCommandTypeNames.IndexOf(commandTypeName);
            if (index < 0)
            {
                return;
            }
            bool wasSelected = SelectedIndex == FirstVerticalIndex + index;
            mCommandTypeNames.RemoveAt(index);
            Items.RemoveAt(FirstVerticalIndex + index);
            if (wasSelected)
            {
                Reset();
            }
        }
    }
}
