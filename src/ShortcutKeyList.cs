/*
 * Supplies the row, filter and sort types for the keyboard shortcut list. A row holds a name, a
 * key string and the element it came from, and it carries its own filter, whose type and status
 * the list uses for display and matching. The indexer maps column numbers to cell texts, so the
 * comparer can sort rows on any column.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace EvnoTec.ZaldeLix.Customization {
  internal class ShortcutKeyListItem : IListItem {
    /// <summary>
    /// Column numbers: 2 is Keys, 3 is Type, 4 is Source; any other number, including 1, gives
    /// Name.
    /// </summary>
    public string this[int index] {
      get {
        switch (index) {
          case 2:
            return Keys;
          case 3:
            return Type;
          case 4:
            return Source;
          default:
            return Name; 
        }
      }
    }

    public string Name { get; set; } = null;
    public string Keys { get; set; } = null;
    internal ShortcutKeyListFilter Filter { get; private set; } = null;
    internal UidPair UidPair { get; private set; } = null;
    internal string Uid { get { return UidPair?.Uid; } }
    internal CustomizationSection CustSection { get { return UidPair?.CustSection; } }
    /// <summary>
    /// A row without a filter reports All.
    /// </summary>
    public ShortcutKeyListControl.Status Status { get { return null == Filter ? ShortcutKeyListControl.Status.All : Filter.Status; } }
    public string Type { get { return TypeDescriptor.GetConverter(typeof(ShortcutKeyListControl.Type)).ConvertToString(Filter?.Type); } }
    public string Source { get { return UidPair?.CustSection?.MenuGroupName; } }
    public bool IsActive { get { return ShortcutKeyListControl.Status.Active == Filter?.Status; } }
    internal object Object { get; set; } = null;

    public ShortcutKeyListItem(CustomizationSection custSection, CustomizationElement obj, string uid, string name, string keys, ShortcutKeyListFilter filter) {
      // The UidPair is only set when an element is given; with a null obj, Uid and Source stay
      // null.
      if (null != obj)
        UidPair = new UidPair(custSection, obj.ElementID);
      Object = obj;
      Name = name;
      Keys = keys;
      Filter = filter;
    }

    /// <summary>
    /// Needs a filter; it changes that filter object in place.
    /// </summary>
    internal void setStatus(ShortcutKeyListControl.Status status) {
      Filter.Status = status;
    }

    /// <summary>
    /// Returns a tab-separated line of status, name, keys, type and source, or null when the row's
    /// status differs from the one asked for; All takes every row.
    /// </summary>
    public string ToString(ShortcutKeyListControl.Status status) {
      if (ShortcutKeyListControl.Status.All == status || status == Status)
        return $"{statusToString(Status)}\t{Name}\t{Keys}\t{Type}\t{Source}";
      else
        return null;
    }

    private static string statusToString(ShortcutKeyListControl.Status status) {
      switch (status) {
        case ShortcutKeyListControl.Status.Active:
          return LocalResources.GetString("IDS_Active");
        case ShortcutKeyListControl.Status.Inactive:
          return LocalResources.GetString("IDS_Noactive");
        case ShortcutKeyListControl.Status.Unassigned:
          return LocalResources.GetString("IDS_NotAssigned");
        default:
          return null;
      }
    }
  }

  internal class ShortcutKeyListFilter {
    internal ShortcutKeyListControl.Type Type { get; private set; }
    internal ShortcutKeyListControl.Status Status { get; set; }

    public ShortcutKeyListFilter(ShortcutKeyListFilter shortcutKeyListFilter) {
      Type = shortcutKeyListFilter.Type;
      Status = shortcutKeyListFilter.Status;
    }

    public ShortcutKeyListFilter(ShortcutKeyListControl.Type type, ShortcutKeyListControl.Status status) {
      Type = type;
      Status = status;
    }

    /// <summary>
    /// All on this filter works as a wildcard, but All on the argument does not; for example, (All,
    /// Active) matches a row of (Accelerator, Active), while (Accelerator, Active) does not match
    /// (All, Active).
    /// </summary>
    public bool Matches(ShortcutKeyListFilter shortcutKeyListFilter) {
      return (Status == shortcutKeyListFilter.Status || ShortcutKeyListControl.Status.All == Status) &&
             (Type == shortcutKeyListFilter.Type || ShortcutKeyListControl.Type.All == Type);
    }
  }

  class ListItemComparer: IComparer {
    int mColumn;
    bool mAscending;
    public ListItemComparer(int column, bool ascending) {
      mColumn = column;
      mAscending = ascending;
    }
    /// <summary>
    /// A value that is not an IListItem compares as a null text, and string.Compare puts null
    /// before any string.
    /// </summary>
    public int Compare(object x, object y) {
      string text1 = (x as IListItem)?[mColumn];
      string text2 = (y as IListItem)?[mColumn];

      // Descending order just swaps the two arguments.
      if (!mAscending)
        return string.Compare(text2, text1);
      else
        return string.Compare(text1, text2);
    }
  }
}
