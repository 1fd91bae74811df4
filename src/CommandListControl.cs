/*
 * Keeps the full command list in the list view's AllItems and shows only the entries that pass the
 * category combo box's CommandListFilter; every change to the full list ends in
 * UpdateCommandListItems, which rebuilds the view from that filter. The search box shows an italic
 * grey hint while it is empty and unfocused, and TextChanged is wired to it only while it has
 * focus. User actions are raised as CommandListEventArgs through OnEvent. The mAdding flag keeps
 * combo-box selection changes from rebuilding the view while EndAdding resets it. Control elements
 * are appended to the full list only once, the first time a selected category includes them.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;

using EvnoTec.ZaldeLix.Ribbon;
using RibbonUtil = EvnoTec.ZaldeLix.Ribbon.RibbonUtil;

// 指令列表

namespace EvnoTec.ZaldeLix.Customization
{
	public partial class CommandListControl : UserControl
	{
		/// <summary>
		/// The full, unfiltered list; null when the view is missing or its AllItems is not set.
		/// </summary>
		public CommandList CommandItems
		{
			get
			{
				return commandListView?.AllItems;
			}
		}
		public CommandListView ListView
		{
			get
			{
				return commandListView;
			}
		}
		public delegate void EventDelegate(object from, CommandListEventArgs args);
		/// <summary>
		/// Raised by OnEvent with this control as the sender; every action in this class goes
		/// through it.
		/// </summary>
		public event EventDelegate EventHandler;

		/// <summary>
		/// Read once when the type is initialised; the focus handlers and FilterString compare the
		/// box text with it to tell the hint from a real search.
		/// </summary>
		static string mSearchHintString = LocalResources.GetString("ID_CUI3735");  // 搜索

		// 命令搜索按钮图像
		public static ImageSource imageSearch = RibbonUtil.GetImageSource(null, null,
			"ZWRC_3DZOOM", false, RibbonUtil.ImageColorTheme.colorBackground, false);

		/// <summary>
		/// Shown on the search button while the box holds text, when a click clears the search
		/// instead of starting one.
		/// </summary>
		public static ImageSource imageSearchClose = RibbonUtil.GetImageSource(null, null,
			"ZWRC_QUIT", false, RibbonUtil.ImageColorTheme.colorForeground, false);

		public static ImageSource imageNewCommand = RibbonUtil.GetImageSource(null, null,
			"ZWRC_CUINEWITEM", false, RibbonUtil.ImageColorTheme.colorBackground, false);

		/// <summary>
		/// Reset to false by CommandListInterface after each reload and set to true once control
		/// elements have been appended, so they are added at most once per loaded list.
		/// </summary>
		internal bool IsControlsAddedToCommandList {get; set;}

		// SearchString
		internal string FilterString
		{
			get
			{
				// Hint text counts as empty only while it is italic, so the same words typed in
				// normal style are still a search; otherwise, for example, "  Line " becomes
				// "line".
				if (searchBox.Text == null
					|| System.Windows.FontStyles.Italic == searchBox.FontStyle && searchBox.Text.Equals(LocalResources.GetString("ID_CUI3735")))  // 搜索
					return "";

				string str = searchBox.Text.Trim();
				return str.ToLower();
			}
		}

		private MenuGroup mMenuGroup;  // 菜单组

		/// <summary>
		/// True during EndAdding and while control elements load;
		/// commandTypeComoBoxSelectionChanged skips its rebuild while it is set.
		/// </summary>
		private bool mAdding;

		public CommandListControl()
		{
			InitializeComponent();

			newCommandButton.ToolTip = LocalResources.GetString("ID_CUI3451");

			// Items are added in this order, so each string's position here is its combo-box
			// index.
			object[] commandTypes = new object[]
			{
				LocalResources.GetString("ID_CUI3551"),
				LocalResources.GetString("ID_CUI3445"),
				LocalResources.GetString("ID_CUI3448"),
				LocalResources.GetString("ID_CUI3561"),
				LocalResources.GetString("ID_CUI3560"),
				LocalResources.GetString("ID_CUI3558"),
				LocalResources.GetString("ID_CUI3762"),
				LocalResources.GetString("ID_CUI3285"),
				LocalResources.GetString("ID_CUI3580"),
				LocalResources.GetString("ID_CUI3576"),
				LocalResources.GetString("ID_CUI3577"),
				LocalResources.GetString("ID_CUI3578"),
				LocalResources.GetString("ID_CUI3574"),
				LocalResources.GetString("ID_CUI3575"),
				LocalResources.GetString("ID_CUI3276"),
				LocalResources.GetString("ID_CUI3579"),
				LocalResources.GetString("ID_CUI3573"),
			};

			for (int i = 0; i < commandTypes.Length; i++)
			{
				commandTypeComoBox.Items.Add(commandTypes[i]);
			}

			// Puts the box in its hint state; TextChanged is not attached yet, so setting the text
			// does not rebuild the list.
			searchBox.Text = mSearchHintString;
			searchBox.FontStyle = FontStyles.Italic;
			searchBox.Foreground = new SolidColorBrush(System.Windows.SystemColors.GrayTextColor);
		}

		// Should be included in command list.
		// Probably, you're looking for ScrollToSingleUid2.
		public bool ScrollToSingleUid(UidPair uidPair)
		{
			if (null == uidPair) {
				return false;
			}

			// First try with the current category; if the item is hidden, reset to the default
			// category, rebuild and try once more, returning false if it is still not shown.
			if ( !commandListView.ScrollToSingleUid(uidPair) )
			{
				commandTypeComoBox.Reset();

				commandListView.reinitData(commandTypeComoBox.filter());
				return commandListView.ScrollToSingleUid(uidPair);
			}

			return true;
		}

		// Handles the case of uidPair not being included in command list.
		public bool ScrollToSingleUid2(UidPair uidPair, bool isLegacy)
		{
			if (null == uidPair) {
				return false;
			}

			// For example, with isLegacy true and a current filter MacroType of None, the combo
			// box switches to its Legacy entry and the view is rebuilt before scrolling; when the
			// MacroType already matches, the current view is kept.
			MacroType clickOnceMacroType = ( isLegacy ? MacroType.Legacy : MacroType.None );

			CommandListFilter filter = commandTypeComoBox.filter();
			if (filter.MacroType != clickOnceMacroType) {
				if (isLegacy) {
					commandTypeComoBox.SetToLegacy();
				} else {
					commandTypeComoBox.Reset();
				}

				commandListView.reinitData(commandTypeComoBox.filter());
			}

			return commandListView.ScrollToSingleUid(uidPair);
		}

		public void SetItems(CommandList commandList)
		{
			// Replaces the whole list, then EndAdding resets the category and rebuilds the view.
			commandListView.AllItems = commandList;
			EndAdding();
		}
		public void Remove(SelectedUidList commandUids)
		{
			// Each uid is looked up and removed from the full list; the view is rebuilt once,
			// after all removals.
			int nItems = commandUids.Count;
			for (int i = 0; i < nItems; i++)
			{
				CommandItems.RemoveAt(indexOfUid(commandUids[i], true));
			}
			UpdateCommandListItems();
		}
		public void EndAdding()
		{
			// Guards the Reset below so the selection handler does not rebuild; the single rebuild
			// comes from UpdateCommandListItems before the flag is cleared.
			mAdding = true;  // 正在添加

			commandTypeComoBox.Reset();
			ExitEmptyMode();
			UpdateCommandListItems();

			mAdding = false;  // 停止添加
		}
		public void ExitEmptyMode()
		{
			commandTypeComoBox.IsEnabled = true;
		}
		/// <summary>
		/// Disables category choice; ExitEmptyMode, also called by EndAdding, turns it back on.
		/// </summary>
		public void EnterEmptyMode()
		{
			commandTypeComoBox.IsEnabled = false;
		}
		//
		// 更新指令列表项目
		//
		public void UpdateCommandListItems()
		{
			// Asks the combo box for a filter built from its current selection and rebuilds the
			// visible items from the full list.
			CommandListFilter filter = commandTypeComoBox.filter();
			commandListView.reinitData(filter);
		}

		public CommandListFilter.CommandType addCommandType(string commandTypeName)
		{
			return commandTypeComoBox.addCommandType(commandTypeName);
		}
		//
		// 更新
		//
		public void updateItem(Macro macro)
		{
			if (macro == null) {
				return;
			}

			// Null-conditional access lets a macro without a parent build a key of nulls instead
			// of throwing here.
			UidPair uidPair = new UidPair(macro.Parent?.CustomizationSection, macro.Parent?.ElementID);
			updateItem(uidPair, macro.Name);
		}

		public void updateItem(object sender, MacroNameChangedEventArgs e)
		{
			// Subscribed to each group owner's MacroNameChanged by
			// CommandListInterface.initFromMacroGroups.
			UidPair uidPair = new UidPair(e.MacroChanged.CustomizationSection, e.MacroChanged.Parent.ElementID);
			updateItem(uidPair, e.MacroChanged.Name);
		}

		private void updateItem(UidPair uidPair, string name)
		{
			// Renames the entry in the full list, then renames the shown copy and rebuilds the
			// view if the entry is visible, and finally scrolls to it, which can reset the
			// category if it is hidden.
			int index = indexOfUid(uidPair, false);
			if (0 <= index)
			{
				CommandListItem item = CommandItems[index];
				item.CommandName = name;

				CommandListItem item2 = commandListView.getItem(uidPair);
				if (item2 != null)
				{
					item2.CommandName = name;
					UpdateCommandListItems();
				}

				ScrollToSingleUid(uidPair);
			}
		}

		private int indexOfUid(UidPair uidPairToFind, bool required)
		{
			// Linear search of the full list comparing UidPair with ==; returns the first matching
			// index, or -1 for no match or an empty or missing list.
			int nItems = ( commandListView.AllItems != null ) ? CommandItems.Count : 0;

			for (int i = 0; i < nItems; i++) 
			{
				if (CommandItems[i].UidPair == uidPairToFind) return i;
			}
			return -1;  // 未在当前列表发现
		}
		//
		// 搜索
		//
		public CommandListItem getItemByUid(UidPair uidPair)
		{
			// Indexes the full list directly with the search result.
			int index = indexOfUid(uidPair, true);
			return CommandItems[index];
		}
		//
		// 搜索（对比）
		//
		public CommandList getItemsByUids(SelectedUidList selectedUids)
		{
			// The result keeps the order of selectedUids.
			CommandList commandList = new CommandList();
			foreach (UidPair ritem in selectedUids) {
				commandList.Add(getItemByUid(ritem));
			}
			return commandList;
		}

		// Binds to EventHandler of commandTypeComoBox.
		internal void commandTypeComoBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The first time the chosen category includes controls, control elements built from
			// menuGroup are appended to the full list; the rebuild below then shows them.
			if ( !IsControlsAddedToCommandList && commandTypeComoBox.ControlsIncludedInFilter ) {
				mAdding = true;
				commandListView.AllItems?.initControlElements(menuGroup);
				mAdding = false;
				IsControlsAddedToCommandList = true;
			}

			// Skipped while EndAdding resets the combo box, because EndAdding rebuilds the view
			// itself.
			if (!mAdding)
			{
				UpdateCommandListItems();
			}
		}

		private void newCommandButtonClicked(object sender, RoutedEventArgs e)
		{
			OnNewCommand();
		}
		internal void OnNewCommand()
		{
			// Clears any search text and resets the category before raising New, so the search
			// does not hide the result.
			searchButtonClicked(null, null);

			commandTypeComoBox.Reset();

			// 发送事件
			OnEvent(new CommandListEventArgs(EventAction.New));
		}
		internal void OnEvent(CommandListEventArgs args)
		{
			// Does nothing when there are no subscribers.
			if (EventHandler != null) {
				EventHandler(this, args);
			}
		}

		//
		// 指令列表视图中指令重命名
		//
		public bool CommandRename(UidPair uidPair)
		{
			try
			{
				CommandListItem item = commandListView.getItem(uidPair);

				// 编辑指令列表中指令名称
				ListViewItem container = commandListView.ItemContainerGenerator.ContainerFromIndex(commandListView.SelectedIndex) as ListViewItem;
				TextBox textBox = ObbeVoUtil.FindVisualChild<TextBox>(container);
				TextBlock textBlock = (textBox.Parent as Grid)?.Children[0] as TextBlock;
				commandListView.startEditing(textBlock, textBox);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		//
		// 指令列表视图 放下从工具栏或菜单中取出的指令
		//
		public void CommandDropped(CommandList commandList)
		{
			SelectedUidList uidList = new SelectedUidList();
			foreach (CommandListItem item in commandList)
			{
				// Only items whose UidPair is not already in the full list are added. For example,
				// dropping three items of which one is already listed adds two and sends those two
				// uids.
				int i = indexOfUid(item.UidPair, false);
				if (-1 == i)
				{
					uidList.Add(item.UidPair);  // 从别的菜单放入
					CommandItems.Add(item);
				}
			}

			// 发送事件
			if (0 < uidList.Count)
			{
				// The event and the rebuild happen only when something new was added.
				OnEvent(new CommandListEventArgs(EventAction.Dropped, uidList));
				UpdateCommandListItems();
			}
		}

		public void CommandSelected()
		{
			// 发送事件
			OnEvent(new CommandListEventArgs(EventAction.Selected, commandListView.SelectedUids));
		}

		public void FireCommandDoubleClicked()
		{
			// 发送事件
			OnEvent(new CommandListEventArgs(EventAction.DoubleClick, commandListView.SelectedUids));
		}

		//
		// 按标签定位菜单项 // 查找
		//
		public void CommandFind(UidPair uidPair)
		{
			// 发送事件
			OnEvent(new CommandListEventArgs(EventAction.Find, uidPair));
		}

		//
		// 替换菜单项
		//
		public void CommandReplace(UidPair uidPair)
		{
			// 发送事件
			OnEvent(new CommandListEventArgs(EventAction.Replace, uidPair));
		}

		//
		// 当指令控制区鼠标右键处
		//
		private void OnMouseClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Only a right click with no modifier keys held builds the context menu.
			if ( System.Windows.Input.MouseButton.Right == e.ChangedButton && (uint)System.Windows.Input.Keyboard.Modifiers == 0 ) {
				commandListView.createContextMenu(false);
			}
		}

		// Event handler TextChanged of control searchBox.
		private void searchBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			// Runs while the box has focus and also when searchButtonClicked calls it directly. It
			// rebuilds the view with the new FilterString, then shows the close icon while there
			// is text and the search icon when the box is empty.
			UpdateCommandListItems();

			if (!string.IsNullOrEmpty(searchBox.Text))
			{
				searchButtonImage.Source = imageSearchClose;
			}
			else
			{
				searchButtonImage.Source = imageSearch;
			}

			// The event arguments are null on direct calls.
			if (e != null) {
				e.Handled = true;
			}
		}

		// Event handler GotFocus of control searchBox.
		private void searchBoxGotFocus(object sender, RoutedEventArgs e)
		{
			// Clears the box only when it holds the italic hint, so real search text survives a
			// refocus.
			if (FontStyles.Italic == searchBox.FontStyle && searchBox.Text.Equals(mSearchHintString))
			{
				searchBox.Text = "";
			}
			searchBox.FontStyle = FontStyles.Normal;
			searchBox.Foreground = new SolidColorBrush(System.Windows.SystemColors.WindowTextColor);

			// Attached after the hint is cleared so the clearing does not start a search. Each
			// GotFocus adds one subscription and each LostFocus removes one; a new delegate with
			// the same target and method removes the earlier one.
			searchBox.TextChanged += new TextChangedEventHandler(searchBoxTextChanged);
		}

		// Event handler LostFocus of control searchBox.
		private void searchBoxLostFocus(object sender, RoutedEventArgs e)
		{
			// Detached first so that putting the hint text back does not search for it.
			searchBox.TextChanged -= new TextChangedEventHandler(searchBoxTextChanged);

			if (string.IsNullOrEmpty(searchBox.Text))
			{
				searchBox.Text = mSearchHintString;
				searchBox.FontStyle = FontStyles.Italic;
				searchBox.Foreground = new SolidColorBrush(System.Windows.SystemColors.GrayTextColor);
			}
		}

		// Event handler Click of control searchButton.
		private void searchButtonClicked(object sender, RoutedEventArgs e)
		{
			// Acts as a clear button whenever the box has any text, including the hint. It empties
			// the text, runs the text-changed logic directly because the handler may not be
			// attached, then runs the lost-focus logic to restore the hint.
			if (!string.IsNullOrEmpty(searchBox.Text))
			{
				searchBox.Text = "";

				searchBoxTextChanged(null, null);
				searchBoxLostFocus(null, null);
			}

			if (e != null) {
				e.Handled = true;
			}
		}

		/// <summary>
		/// Set by CommandListInterface.initFromMainAndPartialCUIXs and read when control elements
		/// are first appended.
		/// </summary>
		public MenuGroup menuGroup
		{
			get {
				return mMenuGroup;
			}
			set {
				mMenuGroup = value;
			}
		}
	}
}
