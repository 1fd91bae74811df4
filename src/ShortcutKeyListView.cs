/*
 * Shows the keyboard shortcut rows as a sortable, filterable grid with inline editing of the key
 * column and a delete command. AllItems holds every row; reinitData picks the rows that match a
 * filter into FilteredItems, sorts them by the stored column and direction, and binds them.
 * Selection, deletion and key edits go out through OnEvent with the row's UidPair, and the handler
 * applies them. A flag set on SelectionChanged and cleared on PreviewMouseDown means the click
 * that selects a row does not also start editing its keys.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvnoTec.Internal.Windows;

namespace EvnoTec.ZaldeLix.Customization {
  /// <summary>
  /// Signature of the OnEvent handlers that receive select, delete and update actions.
  /// </summary>
  public delegate void ShortcutKeyListEventHandler(object sender, ShortcutKeyListEventArgs e);
  public partial class ShortcutKeyListView : ListView {
    /// <summary>
    /// Header texts also name the columns: sortColumn and ColumnHeaderClick compare against these
    /// strings.
    /// </summary>
    private static string mNameString = LocalResources.GetString("ID_CUI3462");
    private static string mKeysString = LocalResources.GetString("ID_CUI3631");
    private static string mTypeString = LocalResources.GetString("ID_CUI4000");
    private static string mSourceString = LocalResources.GetString("ID_CUI4001");
    private ContextMenu mContextMenu;
    internal ShortcutKeyList AllItems { get; set; }
    internal ShortcutKeyList FilteredItems { get; private set; }
    protected bool mAscending;
    protected string mColumnName;
    internal ShortcutKeyListFilter ShortcutKeyListFilter { get; private set; } = null;
    /// <summary>
    /// Set when a click changed the selection, so the mouse-up of that same click does not open the
    /// key editor.
    /// </summary>
    private bool mIsSelectionChanged;

    public event ShortcutKeyListEventHandler OnEvent;

    public ShortcutKeyListView() {
      InitializeComponent();
      shortcutKeyListViewColumnIcon.Header = "";
      shortcutKeyListViewColumnName.Header = mNameString;
      shortcutKeyListViewColumnKeys.Header = mKeysString;
      shortcutKeyListViewColumnType.Header = mTypeString;
      shortcutKeyListViewColumnSource.Header = mSourceString;
      mContextMenu = new ContextMenu();
      System.Windows.Controls.MenuItem menuItem1 = new System.Windows.Controls.MenuItem();
      menuItem1.Header = LocalResources.GetString("ID_CUI3404");
      menuItem1.Click += commandDelete;
      mContextMenu.Items.Add(menuItem1);
      this.ContextMenu = mContextMenu;
      AllItems = new ShortcutKeyList();
      FilteredItems = new ShortcutKeyList();
      mAscending = true;
      // The default sort is by name, ascending.
      mColumnName = LocalResources.GetString("ID_CUI3462");
    }

    private void commandDelete(object sender, EventArgs e) {
      // Before deleting it picks the neighbour to select afterwards: the row above, or the second
      // row when the first is selected; for example, index 3 gives index 2, index 0 gives index 1,
      // and a single row gives none.
      if (null != this.SelectedItem && MainWindow.ConfirmDelete(false)) {
        UidPair uidPair = null;
        if (1 < this.Items.Count) {
          if (0 == this.SelectedIndex)
            uidPair = (this.Items[1] as ShortcutKeyListItem).UidPair;
          else
            uidPair = (this.Items[this.SelectedIndex - 1] as ShortcutKeyListItem).UidPair;
        }
        FireEvent(ShortcutKeyListAction.Delete);
        ScrollToSingleUid(uidPair);
      }
    }

    internal void reinitData() {
      reinitData(this.ShortcutKeyListFilter);
    }

    internal void reinitData(ShortcutKeyListFilter shortcutKeyListFilter) {
      if (null == shortcutKeyListFilter)
        return;
      // Row statuses are refreshed before filtering, because Matches compares the status each row
      // holds.
      AllItems.setItemStatus();
      var shortcutKeyList = new ShortcutKeyList();
      foreach (ShortcutKeyListItem item in AllItems) {
        if (shortcutKeyListFilter.Matches(item.Filter))
          shortcutKeyList.Add(item);
      }
      this.ShortcutKeyListFilter = shortcutKeyListFilter;
      FilteredItems = shortcutKeyList;
      // Sorting happens before binding, so the view shows the rows already in order.
      sortColumn(mColumnName, mAscending);
      this.ItemsSource = shortcutKeyList;
      var totalActualWidth = this.ActualWidth;
      // Widths are only set once the view is wider than 200; the icon column gets 30 and the other
      // four get 20% each, so 600 gives 120 each, and a first row that is a ListViewItem has its
      // width less 30 used instead.
      if (200 < totalActualWidth) {
        var listViewItem = null != this.Items && 0 < this.Items.Count ? this.Items[0] as ListViewItem : null;
        if (null != listViewItem)
          totalActualWidth = listViewItem.ActualWidth - 30;
        shortcutKeyListViewColumnIcon.Width = 30;
        shortcutKeyListViewColumnName.Width = totalActualWidth * 0.2;
        shortcutKeyListViewColumnKeys.Width = totalActualWidth * 0.2;
        shortcutKeyListViewColumnType.Width = totalActualWidth * 0.2;
        shortcutKeyListViewColumnSource.Width = totalActualWidth * 0.2;
      }
    }

    public void sortColumn(string columnName, bool ascending) {
      mColumnName = columnName;
      mAscending = ascending;
      // Any header text other than Keys, Type or Source sorts by Name, through the indexer's
      // default.
      var column = 1;
      if (mKeysString == mColumnName)
        column = 2;
      else if (mTypeString == mColumnName)
        column = 3;
      else if (mSourceString == mColumnName)
        column = 4;
      FilteredItems.Sort(column, ascending);
    }

    public bool ScrollToSingleUid(UidPair uidPair) {
      if (null != uidPair) {
        foreach (ShortcutKeyListItem shortcutkeyListItem in this.Items) {
          // A row matches only when both its section and its uid are the same.
          if (shortcutkeyListItem.CustSection == uidPair.CustSection &&
              shortcutkeyListItem.Uid == uidPair.Uid) {
            selectItem(shortcutkeyListItem);
            return true;
          }
        }
      }
      return false;
    }

    private void selectItem(ShortcutKeyListItem shortcutKeyListItem) {
      // The handler is detached so that selecting in code does not raise a Select event.
      this.SelectionChanged -= shortcutKeyListSelectionChanged;
      this.SelectedItem = shortcutKeyListItem;
      this.ScrollIntoView(shortcutKeyListItem);
      this.SelectionChanged += shortcutKeyListSelectionChanged;
    }

    private void ColumnHeaderClick(object sender, RoutedEventArgs e) {
      GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
      if (null == header || null == header.Content || "" == header.Content.ToString())
        return;
      // Clicking the current column flips the direction; a new column starts ascending, and the
      // empty icon header is ignored.
      if (header.Content.ToString() == mColumnName) {
        if (mAscending)
          mAscending = false;
        else
          mAscending = true;
      }
      else {
        mColumnName = header.Content.ToString();
        mAscending = true;
      }
      // The stored column and direction take effect when the list is rebuilt through the main
      // window's shortcut control.
      MainWindow.Instance?.ShortcutKeyListControl?.updateShortcutKeyListItems();
    }

    private void shortcutKeyListSelectionChanged(object sender, SelectionChangedEventArgs e) {
      FireEvent(ShortcutKeyListAction.Select);
      mIsSelectionChanged = true;
      // Marked handled so the selection change does not bubble up to parent selectors.
      e.Handled = true;
    }

    private void FireEvent(ShortcutKeyListAction action, UidPair uidPair = null) {
      // Nothing is sent unless a row is selected and a handler is attached; without a pair, the
      // selected row's pair is used.
      if (null != this.SelectedItem && null != OnEvent) {
        if (null == uidPair)
          uidPair = currentUidPair();
        OnEvent(this, new ShortcutKeyListEventArgs(action, uidPair));
      }
    }

    private UidPair currentUidPair() {
      IListItem item = currentItem();
      if (null != item)
        return (item as ShortcutKeyListItem).UidPair;
      return null;
    }

    private IListItem currentItem() {
      return this.SelectedItem as IListItem;
    }

    private void listViewItemPreviewMouseDown(object sender, MouseButtonEventArgs e) {
      mIsSelectionChanged = false;
    }

    protected void keysTextBlockMouseUp(object sender, MouseButtonEventArgs e) {
      // Editing starts only on a plain left click on an already selected row, and only when the
      // mouse-down did not change the selection.
      if (MouseButton.Left == e.ChangedButton && ModifierKeys.None == Keyboard.Modifiers && !mIsSelectionChanged) {
        try {
          TextBlock textBlock = e.OriginalSource as TextBlock;
          // The template puts the TextBlock first and the KeyTextBox second in the cell's Grid.
          KeyTextBox keyTextBox = ((textBlock.Parent as Grid)?.Children[1] as KeyTextBox);
          UIElement element = e.OriginalSource as UIElement;
          ListViewItem listViewItem = ObbeVoUtil.FindVisualParent<ListViewItem>(element as DependencyObject);
          if (keyTextBox != null && true == listViewItem?.IsSelected)
            startEditing(textBlock, keyTextBox);
        }
        catch (Exception) {
        }
        finally {
          e.Handled = true;
        }
      }
    }

    private void keysTextBoxLostFocus(object sender, RoutedEventArgs e) {
      TextBox textBox = e.OriginalSource as TextBox;
      if (null == textBox)
        return;
      endEditing(textBox);
      e.Handled = true;
    }

    public void startEditing(TextBlock textBlock, TextBox textBox) {
      textBlock.Visibility = Visibility.Hidden;
      textBox.Visibility = Visibility.Visible;
      textBox.Focus();
      textBox.SelectAll();
      // The handler is attached per edit and removed in endEditing, so editing ends as soon as
      // focus leaves the box.
      textBox.LostFocus += keysTextBoxLostFocus;
    }

    public void endEditing(TextBox textBox, bool acceptChanges = true) {
      TextBlock textBlock = (textBox?.Parent as Grid)?.Children[0] as TextBlock;
      if (null == textBlock)
        return;
      var shortcutKeyListItem = currentItem() as ShortcutKeyListItem;
      if (null != shortcutKeyListItem) {
        var menuAccelerator = shortcutKeyListItem.Object as MenuAccelerator;
        if (null != menuAccelerator) {
          // The TextBlock text is bound to the box, so it holds the typed keys, which are written
          // to the accelerator before Update is sent.
          menuAccelerator.AcceleratorShortcutKey = textBlock.Text;
        }
        FireEvent(ShortcutKeyListAction.Update, shortcutKeyListItem.UidPair);
      }
      textBox.Visibility = Visibility.Hidden;
      textBlock.Visibility = Visibility.Visible;
      textBox.LostFocus -= keysTextBoxLostFocus;
    }
  }
}
