/*
 * Shows a filtered, sorted list of command items in a WPF ListView and turns mouse, keyboard and
 * context-menu input on it into requests to the parent CommandListControl. reinitData filters
 * AllItems into FilteredItems, sorts that list by the remembered column and direction, and binds
 * it as ItemsSource, so row indexes in Items, SelectedIndex and FilteredItems indexes all address
 * the same list. The mouse handlers share mIsSelectionChanged and mMouseDownPoint: a press clears
 * the flag and records the point, the selection handler sets the flag, and later movement or
 * release decides between a selection notice, in-place renaming and a drag. A drag carries a
 * binary stream, ribbon buttons and the selected items in one DataObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EvnoTec.ZaldeLix.Internal.Windows;
using EvnoTec.Windows;

using drawing = System.Drawing;
using media = System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for CommandListView.xaml
    /// </summary>
    public partial class CommandListView : ListView
    {
        #region Fields/Properties

        /// <summary> List of all command list items (MenuMacros) </summary>
        internal CommandList AllItems { get; set; }

        /// <summary> List of available command list items (MenuMacros) </summary>
        internal CommandList FilteredItems { get; private set; }

        /// <summary> More than one item is selected </summary>
        internal bool MultipleSelection { get { return SelectedItems.Count > 1; } }

        internal bool IsSingleItemSelected { get { return 1 == SelectedItems.Count; } }
        /// <summary>
        /// Resolves the selected row through Items rather than FilteredItems, using SelectedIndex;
        /// it is null when nothing is selected.
        /// </summary>
        internal CommandListItem CurrentItem { get { return currentItem(); } }

        // Shorthand for UidPairs
        public UidPair SelectedUid { get { return currentUidPair(); } }

        // Reference to the parent control - used for event handling, etc.
        public CommandListControl Parent
        {
            get
            {
                // Requires this view to sit directly inside a DockPanel whose parent is the
                // CommandListControl; if the view's parent is not a DockPanel the cast gives null
                // and reading its Parent throws.
                return ((base.Parent as DockPanel).Parent as CommandListControl);
            }
        }

        // Sorting variables
        bool mAscending = true;
        /// <summary>
        /// Sort state: the column is stored as its header text, which columnHeaderClicked compares
        /// against the clicked header's content, and sortColumn maps back to a column number.
        /// </summary>
        string mColumnName = LocalResources.GetString("ID_CUI3461");

        // Selection management
        bool mIsSelectionChanged = false;
        /// <summary>
        /// Position of the last press, recorded by the preview mouse-down handler; the move handler
        /// starts a drag only once the pointer is at least the system drag distance away from it.
        /// </summary>
        Point mMouseDownPoint = new Point();

        /// <summary>
        /// Builds a new list on every read; selected items with no UidPair are skipped, so its
        /// count can be smaller than SelectedItems.Count.
        /// </summary>
        public SelectedUidList SelectedUids
        {
            get
            {
                var result = new SelectedUidList();
                foreach (CommandListItem item in SelectedItems)
                {
                    var pair = item?.UidPair;
                    if (null != pair)
                    {
                        result.Add(pair);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Return 'true' if all selected items are deletable
        /// </summary>
        private bool IsSelectedDeletable
        {
            get
            {
                bool result = true;
                foreach (CommandListItem item in SelectedItems)
                {
                    MenuMacro menuMacro = item?.MenuMacro;
                    // A single selected item with no MenuMacro or with a non-user source makes the
                    // whole selection non-deletable; with nothing selected the loop never runs and
                    // the property is true.
                    if (null == menuMacro || !menuMacro.isUserSource()) { return false; }
                }
                return result;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor - initialization
        /// </summary>
        public CommandListView()
        {
            InitializeComponent();
            AllItems = new CommandList();
            FilteredItems = new CommandList();

            // The icon column gets an empty header so columnHeaderClicked, which ignores empty
            // header content, never sorts by it.
            this.commandListViewColumnIcon.Header = "";
            this.commandListViewColumnCommand.Header = LocalResources.GetString("ID_CUI3461"); // Command
            this.commandListViewColumnSource.Header = LocalResources.GetString("ID_CUI4001"); // Source

            mAscending = true;
            mColumnName = LocalResources.GetString("ID_CUI3461");

            // Register events

            SelectionChanged += new SelectionChangedEventHandler(commandListViewSelectionChanged);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Scroll a command list item into view
        /// </summary>
        /// <param name="uidPair">UidPair of command to scroll to</param>
        /// <returns>True, if item was found and scrolled to</returns>
        public bool ScrollToSingleUid(UidPair uidPair)
        {
            // Already selected and view scrolled into view
            if (IsSingleItemSelected && currentUidPair() == uidPair)
            {
                // Nothing to do when this pair is already the only selected row.
                return true;
            }

            // Check all items
            var item = getItem(uidPair);
            // getItem returns null when the pair is not in the filtered list, which leaves the
            // selection untouched and reports false.
            if (null != item)
            {
                // The handler is detached so this programmatic selection neither notifies
                // Parent.CommandSelected nor sets mIsSelectionChanged; it is reattached once the
                // row is selected and scrolled to.
                SelectionChanged -= new SelectionChangedEventHandler(commandListViewSelectionChanged);
                SelectedItems.Clear();

                // After clearing, assigning SelectedItem leaves this row as the only selection.
                SelectedItem = item;   // does the actual selecting
                ScrollIntoView(item);
                SelectionChanged += new SelectionChangedEventHandler(commandListViewSelectionChanged);
                return true;
            }

            return false;
        }

        protected MenuMacro currentMenuMacro()
        {
            return currentEntry()?.MenuMacro;
        }

        protected UidPair currentUidPair()
        {
            return currentEntry()?.UidPair;
        }

        protected CommandListItem currentEntry()
        {
            int index = currentIndex();
            if (0 > index) { return null; }
            // Indexes FilteredItems with SelectedIndex, which holds because FilteredItems is the
            // bound ItemsSource; with several rows selected SelectedIndex is the first item of the
            // selection.
            return FilteredItems[index];
        }

        protected int currentIndex()
        {
            int selCount = SelectedItems.Count;
            // With an empty selection the method reports -1, which every caller treats as no
            // current item.
            if (0 >= selCount) { return -1; }
            return SelectedIndex;
        }

        protected UidPair uidPairFor(int i)
        {
            return EntryFor(i)?.UidPair;
        }

        protected MenuMacro menuMacroFor(int i)
        {
            return EntryFor(i).MenuMacro;
        }

        internal CommandListItem EntryFor(int i)
        {
            // The index is a row index of the displayed, sorted list, not a position in AllItems.
            return FilteredItems[i];
        }

        /// <summary>
        /// Initialize item data - reset filter and sorting
        /// </summary>
        public void reinitData(CommandListFilter filter)
        {
            // A null filter leaves FilteredItems, ItemsSource and the column widths as they were.
            if (null == filter) { return; }

            CommandList filteredItems = new CommandList();

            // An empty or null AllItems produces an empty filtered list, which is still bound
            // below.
            if (null != AllItems && 0 < AllItems.Count)
            {
                foreach (CommandListItem item in AllItems)
                {
                    if (null != item && filter.Matches(item.Filter))
                    {
                        // The display name wins over the command name; only the candidate name is
                        // lowercased, so the match ignores case only when Parent.FilterString is
                        // already lowercase, and an empty filter string keeps every item the
                        // filter accepts.
                        string name = item.CommandDisplayName ?? item.CommandName;
                        if (name.ToLower().Contains(Parent.FilterString))
                        {
                            filteredItems.Add(item);
                        }
                    }
                }
            }

            // FilteredItems is replaced and sorted before binding so the displayed order and the
            // indexes used by currentEntry and EntryFor agree.
            FilteredItems = filteredItems;
            sortColumn(mColumnName, mAscending);

            ItemsSource = filteredItems;

            // Refresh column header
            double collumnWidth = this.ActualWidth;
            // Widths are recomputed only when the view is wider than 200; narrower views keep
            // their current column widths.
            if (200 >= collumnWidth) { return; }

            ListViewItem lviewItem = ((null == Items || Items.Count < 1) ? null : Items[0] as ListViewItem);
            // When the first entry is a ListViewItem its width less the 30-wide icon column is
            // used instead; for example a 500-wide view whose first entry is not a ListViewItem
            // gives the command column 250 and the source column 100.
            if (null != lviewItem) { collumnWidth = lviewItem.ActualWidth - 30; } // Icon << 30

            this.commandListViewColumnIcon.Width = 30;
            this.commandListViewColumnCommand.Width = collumnWidth * 0.5;
            this.commandListViewColumnSource.Width = collumnWidth * 0.2;
        }

        public void sortColumn(string columnName, bool ascending)
        {
            int column = 1;
            // Only the source header text selects column 2; any other name, including unknown
            // ones, sorts by column 1.
            if (columnName == LocalResources.GetString("ID_CUI4001")) // Source
            {
                column = 2;
            }
            // Sorts FilteredItems in place; AllItems keeps its order.
            FilteredItems.Sort(column, ascending);
        }

        internal CommandListItem getItem(UidPair uidPair)
        {
            //Check if it's the current one - common case
            if (currentUidPair() == uidPair) { return currentItem(); }

            // Check all items
            for (int i = 0; i < FilteredItems.Count; ++i)
            {
                CommandListItem item = FilteredItems[i];
                // The match is found in FilteredItems but the row is returned from Items at the
                // same index, which is the same list once bound.
                if (item.UidPair == uidPair) { return Items[i] as CommandListItem; }
            }

            // Not in the filtered list, for example when the current filter hides the command.
            return null;
        }

        protected CommandListItem currentItem()
        {
            int index = currentIndex();
            if (0 > index) { return null; }

            // Like currentEntry but read from Items; with several rows selected this is the first
            // item of the selection.
            return Items[index] as CommandListItem;
        }
        #endregion

        #region Implemenation

        /// <summary>
        /// Sorting required on column header click
        /// </summary>
        internal void columnHeaderClicked(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            // Ignores headers without content and the empty icon header.
            if (null == header || null == header.Content || "" == header.Content.ToString()) { return; }

            // Clicking the current sort column flips direction; a new column always starts
            // ascending.
            if (header.Content.ToString() == mColumnName)
            {
                // Same column - switch order
                mAscending = !mAscending;
            }
            else
            {
                // New column - start with ascending
                mColumnName = header.Content.ToString();
                mAscending = true;
            }

            // Only the sort state is recorded here; the list is redrawn through the main window's
            // command list control, if one exists.
            MainWindow.Instance?.commandListControl?.UpdateCommandListItems();
        }

        /// <summary>
        /// Selection changed event
        /// </summary>
        private void commandListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null == e) { return; }

            // Notify selection made without mouse buttons pressed
            if (e.AddedItems.Count > 0 && Mouse.LeftButton != MouseButtonState.Pressed && Mouse.RightButton != MouseButtonState.Pressed)
            {
                // Selections made with no mouse button held, such as keyboard moves, are reported
                // at once; mouse selections are reported on button release instead, and a change
                // that only removes items is never reported.
                Parent?.CommandSelected();
            }

            // Marks the change for the mouse-up handlers and stops SelectionChanged from bubbling
            // to ancestors.
            mIsSelectionChanged = true;
            e.Handled = true;
        }

        /// <summary>
        /// MouseDown handler
        /// </summary>
        private void listViewItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left double-click on a row asks the parent to act on the command; the press still
            // resets the drag state below.
            if (MouseButton.Left == e.ChangedButton && 2 == e.ClickCount)
            {
                Parent.FireCommandDoubleClicked();
            }
            // Each press starts a new gesture: the drag origin is reset and the selection flag
            // cleared so mouse-up can tell whether this press changed the selection.
            mMouseDownPoint = e.GetPosition(this);
            mIsSelectionChanged = false;

            // In the preview phase, before the ListView collapses a multiple selection to the
            // clicked row, a left press on a row that is already selected starts the drag at once
            // so every selected row is carried.
            if (MouseButton.Left == e.ChangedButton &&
                SelectedItems.Count > 1)
            {
                try
                {
                    UIElement element = e.OriginalSource as UIElement;
                    // Walks up the visual tree from the clicked element to the row that contains
                    // it; a press outside any row gives null and no drag.
                    ListViewItem listViewItem = ObbeVoUtil.FindVisualParent<ListViewItem>(element);

                    if (true == listViewItem?.IsSelected)
                    {
                        // DragDrop.DoDragDrop blocks until the drop ends; exceptions from finding
                        // the row or dragging are swallowed.
                        DoDragDrop();
                    }
                }
                catch (Exception)
                {
                    // Something went wrong
                }
            }
        }

        /// <summary>
        /// MouseMove handler
        /// </summary>
        private void listViewItemMouseMove(object sender, MouseEventArgs e)
        {
            // Only moves with the left button held are taken over; other moves reach the ListView
            // as usual.
            if (MouseButtonState.Pressed == e.LeftButton)
            {
                try
                {
                    UIElement element = e.OriginalSource as UIElement;
                    ListViewItem listViewItem = ObbeVoUtil.FindVisualParent<ListViewItem>(element);

                    // e.Handled stays true even when no drag starts, which keeps the ListView from
                    // extending the selection while dragging. The drag starts only past the system's
                    // drag distance from the press, so a click keeps its MouseUp.
                    Point mouseMovePoint = e.GetPosition(this);
                    if (true == listViewItem?.IsSelected && 0 < SelectedItems.Count &&
                        (Math.Abs(mouseMovePoint.X - mMouseDownPoint.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                         Math.Abs(mouseMovePoint.Y - mMouseDownPoint.Y) >= SystemParameters.MinimumVerticalDragDistance))
                    {
                        DoDragDrop();
                    }
                }
                catch (Exception)
                {
                    // Something went wrong
                }
                finally
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// MouseUp handler
        /// </summary>
        protected void listViewItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (MouseButton.Right == e.ChangedButton && ModifierKeys.None == Keyboard.Modifiers)
            {
                // A right release without modifiers rebuilds the context menu for the current
                // selection.
                createContextMenu(0 == SelectedItems.Count);
            }
            // A click that changed the selection is notified once its button is released.
            else if (MouseButton.Left == e.ChangedButton && mIsSelectionChanged && 0 < SelectedItems.Count)
            {
                Parent?.CommandSelected();
            }
        }

        private void commandListViewKeyDown(object sender, KeyEventArgs e)
        {
            // Ignore if it's the textbox that's the source
            if (e.OriginalSource is TextBox) { return; }

            // Typing in the rename box never reaches here because TextBox sources are ignored
            // above.
            if (Key.F2 == e.Key)
            {
                // Command to Rename
                SelectedUidList uidPairs = SelectedUids;
                // F2 renames only a single selection that is a menu macro; with nothing selected
                // the count check stops before currentEntry is used.
                if (1 == uidPairs.Count && currentEntry().IsMenuMacro) { Parent.CommandRename(uidPairs[0]); }
                return;
            }
            // Delete needs a non-empty selection in which every item is deletable.
            if (Key.Delete == e.Key)
            {
                // Command to Delete
                if (1 <= SelectedItems.Count && IsSelectedDeletable) { deleteCommands(); }
                return;
            }
            // The modifiers must be exactly Control, so Ctrl+Shift+C copies nothing.
            if (Key.C == e.Key && ModifierKeys.Control == Keyboard.Modifiers)
            {
                // Command to Copy
                if (SelectedItems.Count >= 1) { copyCommand(); }
                return;
            }
            // Ctrl+D duplicates only a single selected menu macro.
            if (Key.D == e.Key && ModifierKeys.Control == Keyboard.Modifiers)
            {
                // Command to Duplicate
                if (1 == SelectedItems.Count && currentEntry().IsMenuMacro) { duplicateCommand(); }
                return;
            }
        }

        /// <summary>
        /// Callback for the Command name PreviewMouseUp event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void commandTextBlockMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Renaming starts only on a plain left release whose press did not change the
            // selection, so the first click selects a row and a second click on its name edits it.
            if (MouseButton.Left == e.ChangedButton && ModifierKeys.None == Keyboard.Modifiers && !mIsSelectionChanged)
            {
                try
                {
                    TextBlock textBlock = e.OriginalSource as TextBlock;

                    Grid grid = textBlock.Parent as Grid;
                    // Relies on the row template: the name TextBlock's parent Grid holds the
                    // TextBox at child index 1, and endEditing expects the TextBlock at index 0.
                    TextBox textBox = grid?.Children[1] as TextBox;

                    UIElement element = e.OriginalSource as UIElement;
                    ListViewItem listViewItem = ObbeVoUtil.FindVisualParent<ListViewItem>(element);

                    // The click must land on the one selected row; a click on a row that is not
                    // selected, or with several rows selected, does nothing.
                    if (null != textBox && true == listViewItem?.IsSelected && IsSingleItemSelected)
                    {
                        startEditing(textBlock, textBox);
                    }
                }
                catch (Exception)
                {
                    // Something went wrong
                }
                finally
                {
                    //Set IsHandled to true to prevent the ListView events from being fired.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Callback for the commandTextBox LostFocus event.  Block other event processing.
        /// </summary>
        private void commandTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = e.OriginalSource as TextBox;
            if (null == textBox) return;
            // Focus leaving the rename box commits the edit just as Return does.
            endEditing(textBox);

            // Stops LostFocus from bubbling to the row and list.
            e.Handled = true;

        }

        /// <summary>
        /// Callback for the commandTextBox MouseMove event.  Block other event processing.
        /// </summary>
        private void commandTextBoxMouseMove(object sender, MouseEventArgs e)
        {
            // Marking moves inside the rename box as handled keeps the row's mouse-move handler
            // from starting a drag while text is being selected.
            e.Handled = true;
        }

        /// <summary>
        /// Callback for the commandTextBox KeyDown event.
        /// </summary>
        private void commandTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = e.OriginalSource as TextBox;
            if (null == textBox) return;

            // Only Return with no modifiers ends editing; every other key goes to the text box as
            // typed.
            if (ModifierKeys.None == Keyboard.Modifiers)
            {
                switch (e.Key)
                {
                    case Key.Return:
                        endEditing(textBox);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Switch to rename mode
        /// </summary>
        public void startEditing(TextBlock textBlock, TextBox textBox)
        {
            // Only menu macro rows can be renamed; for other rows the name stays a TextBlock.
            if (null == CurrentItem || !CurrentItem.IsMenuMacro) return;

            textBlock.Visibility = Visibility.Hidden;
            textBox.Visibility = Visibility.Visible;
            textBox.Focus();
            textBox.SelectAll();

            // Handlers are attached on each start and removed in endEditing with equal delegates,
            // so they never stack across renames.
            textBox.KeyDown += new KeyEventHandler(commandTextBoxKeyDown);
            textBox.MouseMove += new MouseEventHandler(commandTextBoxMouseMove);
            textBox.LostFocus += new RoutedEventHandler(commandTextBoxLostFocus);
        }
        /// <summary>
        /// End rename mode
        /// </summary>
        public void endEditing(TextBox textBox, bool acceptChanges = true)
        {
            Grid grid = textBox.Parent as Grid;
            // A TextBox outside the expected Grid template leaves editing mode unchanged and its
            // handlers attached.
            TextBlock textBlock = grid?.Children[0] as TextBlock;
            if (null == textBlock) return;

            // Handlers are removed before the box is hidden so the LostFocus raised by hiding it
            // cannot run this method a second time.
            textBox.KeyDown -= new KeyEventHandler(commandTextBoxKeyDown);
            textBox.MouseMove -= new MouseEventHandler(commandTextBoxMouseMove);
            textBox.LostFocus -= new RoutedEventHandler(commandTextBoxLostFocus);

            // An empty name is refused; the old text is put back and an alert shown.
            if (!string.IsNullOrEmpty(textBox.Text))
            {
                // An unchanged name sends no rename event.
                if (textBox.Text != textBlock.Text)
                {
                    MenuMacro menuMacro = currentMenuMacro();
                    // The macro is prepared for update before its name changes.
                    menuMacro?.macro?.prepForUpdate();

                    currentEntry().CommandName = textBox.Text;
                    // The parent is told of the rename with the selected row's UidPair.
                    Parent?.OnEvent(new CommandListEventArgs(EventAction.Rename, SelectedUid));
                }
            }
            else
            {
                textBox.Text = textBlock.Text;	// Prevent setting a blank name
                MainWindow.ShowAlert(LocalResources.GetString("ID_DLG0025")); // Button name must not be blank
            }
            textBox.Visibility = Visibility.Hidden;
            textBlock.Visibility = Visibility.Visible;

            // Brings the renamed row back into view after the column contents change.
            ScrollIntoView(currentItem());
        }

        /// <summary>
        /// Create context menu
        /// </summary>
        internal void createContextMenu(bool nothingSelected)
        {
            bool itemSelected = !nothingSelected;
            bool multipleSelection = MultipleSelection;
            bool isCitizenZ = false;
            bool isModified = false;
            bool isUserCommand = false;
            bool isSingleSelection = false;
            // The reset, modified and source flags are read only for a single selected item that
            // has a MenuMacro; otherwise they stay false.
            if (!multipleSelection && itemSelected)
            {
                MenuMacro menuMacro = currentMenuMacro();
                if (null != menuMacro)
                {
                    isSingleSelection = true;
                    isCitizenZ = menuMacro.isCitizenZ();
                    isModified = menuMacro.isModified();
                    isUserCommand = menuMacro.isUserSource();
                }
            }

            // 只读文件下时，不允许修改
            bool isReadOnlyCus = false;
            if (currentUidPair() != null  && currentUidPair().CustSection != null)
            {
                // Read-only state comes from the selected item's customization section and
                // disables reset, rename and duplicate.
                isReadOnlyCus = (currentUidPair().CustSection as CustomizationSection).ReadOnly;
            }

            // Reset appears only for a single citizenZ command that has been modified.
            bool showReset = isCitizenZ && isModified;

            // Create menu
            System.Windows.Controls.ContextMenu menu = new System.Windows.Controls.ContextMenu();

            // Reset command (citizenz commands only)
            if (itemSelected && !multipleSelection && showReset)
            {
                System.Windows.Controls.MenuItem itemReset = newMenuItem(EvnoTec.ZaldeLix.Customization.LocalResources.GetString("IDS_ResetToDefault"), contextMenuReset);
                menu.Items.Add(itemReset);
                itemReset.IsEnabled = !isReadOnlyCus;
                menu.Items.Add(new System.Windows.Controls.Separator());
            }


            // New command menu item
            System.Windows.Controls.MenuItem itemNew = newMenuItem(EvnoTec.ZaldeLix.Customization.LocalResources.GetString("ID_CUI3452"), contextMenuNew);   // New Command
            menu.Items.Add(itemNew);
            // 只读文件下时，不允许添加
            itemNew.IsEnabled = !Document.MainCuiFile.ReadOnly;

            // With one selected user command in a writable section the menu reads New, separator,
            // Rename, Delete, separator, Copy, Duplicate; with two selected non-user commands it
            // reads New, separator, Copy.
            if (itemSelected)
            {
                // Tracks whether a separator is still owed before Delete, since Rename already
                // adds one when shown.
                bool sep = true;

                if (!multipleSelection && isSingleSelection)
                {
                    menu.Items.Add(new System.Windows.Controls.Separator());
                    sep = false;
                    System.Windows.Controls.MenuItem item = newMenuItem(LocalResources.GetString("ID_CUI3403"), contextMenuRename); // Rename command
                    menu.Items.Add(item);
                    item.IsEnabled = !isReadOnlyCus;
                }

                if (IsSelectedDeletable)
                {
                    // Delete needs a separator only when Rename was not added above it.
                    if (sep) { menu.Items.Add(new System.Windows.Controls.Separator()); }
                    menu.Items.Add(newMenuItem(LocalResources.GetString("ID_CUI3404") /*Delete Command*/, contextMenuDelete));
                }

                // Copy is offered for any non-empty selection.
                menu.Items.Add(new System.Windows.Controls.Separator());
                menu.Items.Add(newMenuItem(LocalResources.GetString("ID_CUI3110") /*Copy*/, contextMenuCopy));

                if (!multipleSelection && isSingleSelection)
                {
                    System.Windows.Controls.MenuItem item = newMenuItem(LocalResources.GetString("ID_CUI3410") /*Duplicate*/, contextMenuDuplicate);
                    menu.Items.Add(item);
                    item.IsEnabled = !isReadOnlyCus;
                }
            }
            // Show menu
            this.ContextMenu = menu;
        }

        private System.Windows.Controls.MenuItem newMenuItem(string header, System.Windows.RoutedEventHandler handler)
        {
            System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
            item.Header = header;
            // The handler is attached to Click; the new item is not added to any menu here.
            item.Click += handler;
            return item;
        }

        // contextMenuXXX functions
        private void contextMenuEdit(object sender, EventArgs e)
        {
            Parent?.OnEvent(new CommandListEventArgs(EventAction.Edit, SelectedUid));
        }

        private void contextMenuReset(object sender, EventArgs e)
        {
            Parent?.OnEvent(new CommandListEventArgs(EventAction.Reset, SelectedUid));
        }

        private void contextMenuNew(object sender, EventArgs e)
        {
            Parent?.OnNewCommand();
        }

        private void contextMenuRename(object sender, EventArgs e)
        {
            Parent.CommandRename(SelectedUid);
        }

        private void contextMenuDelete(object sender, EventArgs e)
        {
            deleteCommands();
        }

        private void contextMenuCopy(object sender, EventArgs e)
        {
            copyCommand();
        }

        private void contextMenuDuplicate(object sender, EventArgs e)
        {
            duplicateCommand();
        }

        private void contextMenuFind(object sender, EventArgs e)
        {
            // With several rows selected, null is passed instead of a single UidPair.
            Parent.CommandFind(MultipleSelection ? null : SelectedUid);
        }

        private void contextMenuReplace(object sender, EventArgs e)
        {
            Parent.CommandReplace(MultipleSelection ? null : SelectedUid);
        }

        /// <summary>
        /// Delete item selected
        /// </summary>
        private void deleteCommands()
        {
            // Save off the indices
            int index = indexToSelectAfterDelete();

            // Cache off the UidPairs for now
            UidPair nextPair = (0 <= index ? uidPairFor(index) : null);

            // The next row's UidPair is captured before the delete event because deleting shifts
            // indexes; afterwards that command is found again by its pair. With rows 0 to 4 and
            // rows 1 and 2 selected, row 3's pair is kept and reselected at its new index 1.
            Parent?.OnEvent(new CommandListEventArgs(EventAction.Delete, SelectedUids));

            // Reselect the item
            if (null != nextPair)
                ScrollToSingleUid(nextPair);
        }

        /// <summary>
        /// Determines the index of the command to select after a command is deleted
        /// from the list.  This is the next command after the command that is selected
        /// after the delete is complete.
        /// </summary>
        public int indexToSelectAfterDelete()
        {
            // Uses the last item in SelectedItems, which is in selection order; it needs at least
            // one selected item, since SelectedItems[-1] would throw.
            int index = -1;

            // When the last selected item is the final row, SelectedIndex - 1 is returned; for 5
            // rows with only row 4 selected that is 3, and if row 0 was also selected first,
            // SelectedIndex is 0 and the result -1 means nothing is reselected.
            if (this.SelectedItems[this.SelectedItems.Count - 1] == this.Items[this.Items.Count - 1])
            {
                // We are deleting the last command in the list; select the previous item
                index = this.SelectedIndex - 1;
            }
            else
            {
                // Select the command after the last selected command
                index = this.Items.IndexOf(this.SelectedItems[this.SelectedItems.Count - 1]) + 1;
            }

            return index;
        }

        /// <summary>
        /// Copy command (all commands)
        /// </summary>
        private void copyCommand()
        {
            // An empty selection leaves the previously copied items in place.
            if (this.SelectedItems.Count < 1)
            {
                return;
            }

            // Without a main window or its copy list nothing is copied.
            if (null == MainWindow.Instance?.CopiedItems) { return; }

            // The copy list is replaced, not extended, and holds the selected items in selection
            // order.
            MainWindow.Instance.CopiedItems.Clear();
            foreach (CommandListItem item in SelectedItems)
            {
                MainWindow.Instance.CopiedItems.Add(item);
            }
        }

        /// <summary>
        /// Duplicate the selected command
        /// </summary>
        private void duplicateCommand()
        {
            // Acts only on a single selected item that has a MenuMacro.
            if (1 == SelectedItems.Count && null != currentMenuMacro())
            {
                CommandListItem item = currentEntry();
                CustomizationSection section = item.CustSection as CustomizationSection;
                // The copy is created in the source item's own customization section and then
                // filled from the source macro.
                MenuMacro menuMacro = section.CreateNewMenuMacro();
                menuMacro.Replace(item.MenuMacro);

                // The duplicate is always listed as a user command, whatever the source's type
                // was.
                CommandListFilter.CommandType type = CommandListFilter.CommandType.User;

                CommandListFilter listFilter = new CommandListFilter(type, menuMacro.macro.type);

                CommandListControl commandListControl = Parent as CommandListControl;
                commandListControl.CommandItems.Add(new CommandListItem(section, menuMacro, listFilter));
                // EndAdding runs after the new item is added to the parent's list and before it is
                // scrolled to.
                commandListControl.EndAdding();

                commandListControl.ScrollToSingleUid(new UidPair(section, menuMacro.ElementID));
                // After selecting the new command, the parent handles it as if the user had
                // double-clicked it.
                commandListControl.FireCommandDoubleClicked();
            }
        }
        #endregion

        #region Drag'n'Drop Support

        /// <summary>
        /// OnPreviewDragEnter, change the allow drop to false if it is not the right type.
        /// </summary>
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(CommandList)))
            {
                // Foreign data turns AllowDrop off, and it stays off until this view starts its
                // own drag in DoDragDrop.
                AllowDrop = false;
            }
            // Marked handled in every case so ancestors do not process the drag enter.
            e.Handled = true;
        }

        /// <summary>
        /// OnPreviewDragOver, change the drop effect if it's the right type.
        /// </summary>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            // Only CommandList data gets the Copy effect; other data keeps whatever effects the
            // event carries.
            if (e.Data.GetDataPresent(typeof(CommandList)))
            {
                e.Effects = DragDropEffects.Copy;
            }
            e.Handled = true;
        }

        #region DragEvent Handlers

        /// <summary>
        /// Drag and drop - drop callback
        /// </summary>
        private void commandListViewDrop(object sender, DragEventArgs e)
        {
            Type formatType = typeof(CommandList);
            if (e.Data.GetDataPresent(formatType))
            {
                // Only data present as CommandList is accepted; the dropped list is passed to the
                // parent unchanged.
                CommandList commandList = (CommandList)e.Data.GetData(formatType);

                Parent.CommandDropped(commandList);
            }
        }
        #endregion

        /// <summary>
        /// Kick off drag and drop operation.
        /// </summary>
        private void DoDragDrop()
        {
            // We must set allow drop to true so that we can drag item onto ourself
            AllowDrop = true;

            // Prepare data
            DataObject data = prepareDragDropData();

            // Offers both copy and move and blocks until the drop completes.
            DragDrop.DoDragDrop(this, data, DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// Put together data object for OLE DragDrop
        /// </summary>
        /// <returns>data object or null if errors</returns>
        private DataObject prepareDragDropData()
        {
            // Get list of selected indeces and bail out if nothing's selected
            string uidList = SelectedUids.ToString();
            // With no selected UidPairs there is nothing to drag and null is returned.
            if (0 == SelectedUids.Count) { return null; }

            // Build data object
            DataObject data = new DataObject();
            // UnicodeEncoding writes UTF-16 little-endian bytes with no byte order mark from
            // GetBytes.
            UnicodeEncoding uniEncoding = new UnicodeEncoding();

            MemoryStream mstream = new MemoryStream();
            BinaryWriter bwriter = new BinaryWriter(mstream);

            // Placeholder for the first header int; it is overwritten below with the total stream
            // length.
            int magicNumber = 4949;
            bwriter.Write(magicNumber);
            // Provisional item count, lowered for each skipped entry and rewritten after the loop.
            int count = this.SelectedItems.Count;
            bwriter.Write(count);

            Collection<MenuMacro> menuMacroColl = new Collection<MenuMacro>();

            for (int i = 0; i < this.SelectedItems.Count; i++)
            {
                // Null entries and entries without a MenuMacro are skipped and not counted.
                if (null == this.SelectedItems[i])
                {
                    count--;
                    continue;
                }

                CommandListItem cmdListItem = this.SelectedItems[i] as CommandListItem;
                if (null == cmdListItem || null == cmdListItem.MenuMacro)
                {
                    count--;
                    continue;
                }
                Macro macro = cmdListItem.MenuMacro.macro;
                menuMacroColl.Add(cmdListItem.MenuMacro);

                // Each record is an int version 1, seven length-prefixed strings (name, element
                // id, command, help string, small image, large image, empty library path) and two
                // 64-bit zeros.
                int nListElementVersion = 1;
                bwriter.Write(nListElementVersion);
                writeString(bwriter, uniEncoding, macro.Name);
                writeString(bwriter, uniEncoding, cmdListItem.MenuMacro.ElementID);
                writeString(bwriter, uniEncoding, macro.Command);
                writeString(bwriter, uniEncoding, macro.HelpString);
                writeString(bwriter, uniEncoding, macro.SmallImage);
                writeString(bwriter, uniEncoding, macro.LargeImage);
                string libraryPath = string.Empty;
                writeString(bwriter, uniEncoding, libraryPath);
                IntPtr ptr1 = IntPtr.Zero;
                IntPtr ptr2 = IntPtr.Zero;
                writeIntPtr64(bwriter, ptr1);
                writeIntPtr64(bwriter, ptr2);
            }

            // The header is patched after writing: the stream length includes the 8 header bytes,
            // and the count covers only records actually written, so two selected rows where one
            // lacks a MenuMacro end with count 1.
            magicNumber = (int)mstream.Length;
            mstream.Seek(0, SeekOrigin.Begin);
            bwriter.Write(magicNumber);
            bwriter.Write(count);
            // The write position returns to the end so the stream is left positioned after the
            // last record.
            mstream.Seek(0, SeekOrigin.End);

            // Ribbon buttons for the same macros go along as a separate format when they can be
            // built.
            RibbonItemCollection rm = RibbonContent.CreateRibbonCommandButtons(menuMacroColl);

            if (count > 0)
            {
                // The binary record stream is offered only when at least one record was written.
                data.SetData("CF_ACTCUI_TOOLBAR_ITEM", mstream);
            }
            // Marks the drag as a command drag regardless of content.
            data.SetData("CUI_COMMAND_DRAG", "");
            data.SetData(uidList);
            // The selected items fetched from the parent are stored under their own type; the drop
            // handlers here accept only data present as CommandList.
            data.SetData(Parent.getItemsByUids(SelectedUids));
            if (null != rm)
            {
                data.SetData(ComponentManager.RibbonItemDragFormat, rm);
            }

            // The dragged macros are also kept on MainWindow for the duration of the drag and
            // after it.
            MainWindow.CommandDragData = menuMacroColl;

            return data;
        }

        /// <summary>
        /// Write UniCode-converted string to stream
        /// </summary>
        private void writeString(BinaryWriter bw, UnicodeEncoding uniEncoding, string text)
        {
            // A null string is written as an empty one, giving just a zero length prefix.
            if (null == text) { text = string.Empty; }
            byte[] textBytes = uniEncoding.GetBytes(text);
            // The prefix is a byte count, not a character count: "Abc" writes 6 followed by 6
            // bytes.
            bw.Write(textBytes.Length);
            bw.Write(textBytes, 0, textBytes.Length);
        }

        /// <summary>
        /// Write IntPtr to stream
        /// </summary>
        private void writeIntPtr64(BinaryWriter bw, IntPtr ptr)
        {
            // Always 8 bytes, independent of the process's pointer size.
            bw.Write(ptr.ToInt64());
        }
        #endregion

        #region Event

        /// <summary>
        /// OnLostFoucsEvent
        /// </summary>
        private void listViewItemLostFocus(object sender, RoutedEventArgs e)
        {
            // Stops the row's LostFocus from bubbling to the list and its ancestors.
            e.Handled = true;
        }

        /// <summary>
        /// OnUnselectedEvent
        /// </summary>
        private void listViewItemUnselected(object sender, RoutedEventArgs e)
        {
            // Stops a row's Unselected event from bubbling to the list and its ancestors.
            e.Handled = true;
        }
        #endregion
    }
}
