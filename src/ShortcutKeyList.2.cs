/*
 * Typed list of shortcut key rows: it sets each row's status, sorts rows by column, and joins rows
 * into text that the list control copies to the clipboard.
 */
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
	internal class ShortcutKeyList : CollectionBase
	{
		public ShortcutKeyListItem this[int index]
		{
			get
			{
				return (ShortcutKeyListItem)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public void Add(ShortcutKeyListItem item)
		{
			List.Add(item);
		}

		public void setItemStatus()
		{
			int count = List.Count;
			Hashtable hashtable = new Hashtable(count);
			// Walks backwards, so among rows with equal Keys the last one becomes Active and the
			// earlier ones Inactive; rows whose Keys are empty are Unassigned.
			for (int num = count - 1; num >= 0; num--)
			{
				ShortcutKeyListItem shortcutKeyListItem = this[num];
				if (shortcutKeyListItem != null)
				{
					int num2 = default(int);
					int? num3 = shortcutKeyListItem.Keys?.Length;
					if (num2 == num3.GetValueOrDefault() && num3.HasValue)
					{
						shortcutKeyListItem.setStatus(ShortcutKeyListControl.Status.Unassigned);
					}
					else if (!hashtable.ContainsKey(shortcutKeyListItem.Keys))
					{
						shortcutKeyListItem.setStatus(ShortcutKeyListControl.Status.Active);
						hashtable.Add(shortcutKeyListItem.Keys, 1);
					}
					else
					{
						shortcutKeyListItem.setStatus(ShortcutKeyListControl.Status.Inactive);
					}
				}
			}
		}

		internal void Sort(int column, bool ascending)
		{
			// With one row or none there is nothing to sort.
			if (List.Count >= 2)
			{
				ListItemComparer comparer = new ListItemComparer(column, ascending);
				InnerList.Sort(comparer);
			}
		}

		public string ToString(ShortcutKeyListControl.Status status)
		{
			string text = string.Empty;
			int count = Count;
			for (int i = 0; i < count; i++)
			{
				ShortcutKeyListItem shortcutKeyListItem = this[i];
				string text2 = shortcutKeyListItem?.ToString(status);
				if (!string.IsNullOrEmpty(text2))
				{
					// Each row's line ends in CRLF; rows whose text is null or empty for this
					// status are left out.
					text = text + text2 + "\r\n";
				}
			}
			return text;
		}
	}
}
