using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
	public class ShortcutKeyListControl : UserControl, System.Windows.Markup.IComponentConnector
	{
		[TypeConverter(typeof(EnumDescConverter))]
		public enum Type
		{
			[Description("IDS_AllKeys")]
			All = 0,
			[Description("IDS_AcceleratorKey")]
			Accelerator = 1,
			[Description("IDS_TemporaryOverride")]
			TemporaryOverride = 2
		}

		[TypeConverter(typeof(EnumDescConverter))]
		public enum Status
		{
			[Description("IDS_All")]
			All = 0,
			[Description("IDS_Active")]
			Active = 1,
			[Description("IDS_Noactive")]
			Inactive = 2,
			[Description("IDS_NotAssigned")]
			Unassigned = 3
		}

		internal System.Windows.Controls.Label statusLabel;

		internal System.Windows.Controls.ComboBox typeComboBox;

		internal System.Windows.Controls.ComboBoxItem typeComboBoxItem1;

		internal System.Windows.Controls.ComboBoxItem typeComboBoxItem2;

		internal System.Windows.Controls.ComboBoxItem typeComboBoxItem3;

		internal System.Windows.Controls.Label typeLabel;

		internal System.Windows.Controls.ComboBox statusComboBox;

		internal System.Windows.Controls.ComboBoxItem statusComboBoxItem1;

		internal System.Windows.Controls.ComboBoxItem statusComboBoxItem2;

		internal System.Windows.Controls.ComboBoxItem statusComboBoxItem3;

		internal System.Windows.Controls.ComboBoxItem statusComboBoxItem4;

		internal System.Windows.Controls.Button copyButton;

		internal ShortcutKeyListView shortcutKeyListView;

		private bool _contentLoaded;

		internal ShortcutKeyListView ListView
		{
			get
			{
				return shortcutKeyListView;
			}
		}

		private ShortcutKeyList Items
		{
			get
			{
				return shortcutKeyListView?.AllItems;
			}
		}

		public bool IsEmpty
		{
			get
			{
				if (Items != null)
				{
					return Items.Count == 0;
				}
				return true;
			}
		}

		public ShortcutKeyListControl()
		{
			InitializeComponent();
			typeLabel.Content = LocalResources.GetString("ID_CUI3627");
			statusLabel.Content = LocalResources.GetString("ID_CUI3632");
			statusComboBoxItem1.Content = LocalResources.GetString("IDS_All");
			statusComboBoxItem2.Content = LocalResources.GetString("IDS_Active");
			statusComboBoxItem3.Content = LocalResources.GetString("IDS_Noactive");
			statusComboBoxItem4.Content = LocalResources.GetString("IDS_NotAssigned");
			typeComboBoxItem1.Content = LocalResources.GetString("IDS_AllKeys");
			typeComboBoxItem2.Content = LocalResources.GetString("IDS_AcceleratorKey");
			typeComboBoxItem3.Content = "TemporaryOverride";
			copyButton.Content = LocalResources.GetString("ID_CUI3637");
		}

		internal void SetItems(ShortcutKeyList items, Type showType)
		{
			if (shortcutKeyListView != null)
			{
				shortcutKeyListView.AllItems = items;
				EndAdding(showType);
			}
		}

		private void EndAdding(Type showType)
		{
			typeComboBox.SelectedIndex = (int)showType;
			updateShortcutKeyListItems();
			if (showType == Type.All)
			{
				typeComboBox.IsEnabled = true;
			}
			else
			{
				typeComboBox.IsEnabled = false;
			}
		}

		internal void updateShortcutKeyListItems()
		{
			if (Items != null && Items.Count > 0 && -1 != typeComboBox.SelectedIndex && -1 != statusComboBox.SelectedIndex && shortcutKeyListView != null)
			{
				ShortcutKeyListFilter filter = new ShortcutKeyListFilter((Type)typeComboBox.SelectedIndex, (Status)statusComboBox.SelectedIndex);
				shortcutKeyListView.reinitData(filter);
			}
		}

		public bool ScrollToSingleUid(UidPair uidPair)
		{
			return shortcutKeyListView.ScrollToSingleUid(uidPair);
		}

		public void updateItem(object sender, ShortcutKeyChangedEventArgs e)
		{
			int count = ((Items != null) ? Items.Count : 0);
			for (int i = 0; i < count; i++)
			{
				CustomizationElement ce = e.ShortcutKeyChanged as CustomizationElement;
				if (ce == null)
				{
					break;
				}
				ShortcutKeyListItem item = Items[i];
				if (item == null)
				{
					continue;
				}
				bool flag = false;
				if (e.ShortcutKeyAction == ShortcutKeyChangeAction.Accelerator)
				{
					if (item.Object is MenuAccelerator && ce is MenuAccelerator && ((MenuAccelerator)item.Object).MenuMacroReference == ((MenuAccelerator)ce).MenuMacroReference)
					{
						flag = true;
					}
				}
				else if (ShortcutKeyChangeAction.TemporaryOverride == e.ShortcutKeyAction && item.Uid == ce.ElementID)
				{
					flag = true;
				}
				if (!(item.CustSection == ce.CustomizationSection & flag))
				{
					continue;
				}
				bool flag2 = false;
				if (e.ShortcutKeyAction == ShortcutKeyChangeAction.Accelerator)
				{
					flag2 = true;
					item.Name = e.ShortcutKeyChanged.ShortcutName();
					// The rows of the command's other accelerators keep their own keys.
					if (item.Object == ce)
					{
						item.Keys = e.ShortcutKeyChanged.ShortcutKey();
					}
				}
				else if (ShortcutKeyChangeAction.TemporaryOverride == e.ShortcutKeyAction)
				{
					flag2 = true;
					if (e.ShortcutKeyChanged.ShortcutKey() != null)
					{
						item.Keys = e.ShortcutKeyChanged.ShortcutKey();
					}
				}
				if (flag2)
				{
					UidPair uidPair = null;
					shortcutKeyListView.reinitData();
					KeyCommandMap.reinit(Items);
					if (!ScrollToSingleUid(item.UidPair))
					{
						ScrollToSingleUid(uidPair);
					}
				}
			}
		}

		public bool removeItem(CustomizationSection custSection, string uid)
		{
			bool result = false;
			int num = ((Items != null) ? Items.Count : 0);
			int num2 = 0;
			while (!result && num2 < num)
			{
				ShortcutKeyListItem shortcutKeyListItem = Items[num2];
				if (shortcutKeyListItem.CustSection == custSection && shortcutKeyListItem.Uid == uid)
				{
					Items.RemoveAt(num2);
					ListView.reinitData();
					result = true;
				}
				num2++;
			}
			return result;
		}

		private void copyButtonClick(object sender, RoutedEventArgs e)
		{
			if (Items != null)
			{
				ShortcutKeyList items = Items;
				int? selectedIndex = statusComboBox?.SelectedIndex;
				System.Windows.Clipboard.SetDataObject((object)items.ToString((Status)selectedIndex.Value));
			}
		}

		private void statusComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			this.updateShortcutKeyListItems();
		}

		private void typeComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			this.updateShortcutKeyListItems();
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/ObbeVo;component/evnotec/zaldelix/customization/shortcutkeylist/shortcutkeylistcontrol." +
				                                            "xaml", System.UriKind.Relative);

				System.Windows.Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				statusLabel = (System.Windows.Controls.Label)target;
				break;
			case 2:
				typeComboBox = (System.Windows.Controls.ComboBox)target;
				typeComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(typeComboBoxSelectionChanged);
				break;
			case 3:
				typeComboBoxItem1 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 4:
				typeComboBoxItem2 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 5:
				typeComboBoxItem3 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 6:
				typeLabel = (System.Windows.Controls.Label)target;
				break;
			case 7:
				statusComboBox = (System.Windows.Controls.ComboBox)target;
				statusComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(statusComboBoxSelectionChanged);
				break;
			case 8:
				statusComboBoxItem1 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 9:
				statusComboBoxItem2 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 10:
				statusComboBoxItem3 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 11:
				statusComboBoxItem4 = (System.Windows.Controls.ComboBoxItem)target;
				break;
			case 12:
				copyButton = (System.Windows.Controls.Button)target;
				copyButton.Click += new System.Windows.RoutedEventHandler(copyButtonClick);
				break;
			case 13:
				shortcutKeyListView = (ShortcutKeyListView)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}

	}
}
