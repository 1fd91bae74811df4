/*
 * Edits the order and visibility of workspaces in a ListView bound to AllListItems. initData
 * builds the rows from the main CUI file's saved configs plus any workspaces that lack one. The
 * move, separator and check methods change AllListItems and then call refresh. saveData writes the
 * rows back in order and saves the file. The selection sets the move-button flags on
 * WSSettingsWindow.Instance and feeds the context menu, which is rebuilt on each mouse-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// WSListView.xaml 的交互逻辑
    /// </summary>
    public partial class WSListView : ListView
    {
        /// <summary>
        /// The only source of the rows; refresh points ItemsSource at it.
        /// </summary>
        internal WSList AllListItems = new WSList();
        public WSListView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Saved configs come first, in their stored order, and configs that are neither separators
        /// nor existing workspaces are dropped; workspaces without a config are then appended as
        /// checked. Example: configs A, --SEPARATOR 0--, X with workspaces A and B give A, a
        /// separator, B.
        /// </summary>
        internal void initData()
        {
            AllListItems.Clear();
            if (null == Document.MainCuiDoc)
            {
                Document.OpenAllCUIFiles();
            }
            ArrayList configs = Document.MainCuiFile?.Workspaces?.WorkspaceConfigurations?.WorkspaceConfigs;
            if (null != configs)
            {
                for (int i = 0; i < configs.Count; i++)
                {
                    WorkspaceConfig config = configs[i] as WorkspaceConfig;
                    if (null == config?.Name)
                    {
                        continue;
                    }
                    // IsMatch is unanchored, so any name that contains such a token, with any
                    // digits or none, is treated as a separator.
                    bool isSeparator = Regex.IsMatch(config.Name, @"--SEPARATOR [0-9]*--");
                    if (isSeparator || Document.MainCuiFile.Workspaces.Contains(config.Name)) //分隔符（一定需要的）或者在工作空间里
                    {
                        AllListItems.Add(new WSListItem(config.Name, config.Display, isSeparator));
                    }
                }
                foreach (Workspace item in (CollectionBase)Document.MainCuiFile.Workspaces)
                {
                    if (string.IsNullOrEmpty(item?.Name))
                    {
                        continue;
                    }
                    // Names are compared case-insensitively by display name, so a workspace
                    // already added from its config is not added twice.
                    if (!AllListItems.Contains(item?.Name))
                    {
                        AllListItems.Add(new WSListItem(item.Name, true, false));
                    }
                }
            }
        }
        /// <summary>
        /// Writes every row in list order, and the third argument is true only for the current
        /// workspace's row.
        /// </summary>
        internal void saveData()
        {
            if (null == AllListItems || null == Document.MainCuiFile?.Workspaces?.WorkspaceConfigurations?.WorkspaceConfigs)
            {
                return;
            }
            int separatorIndex = 0;
            Document.MainCuiFile.startWorkspaceConfigRoot();
            foreach (WSListItem item in AllListItems)
            {
                if (null == item)
                {
                    continue;
                }
                // Separators are renumbered on every save, so three separators are written as
                // --SEPARATOR 0--, --SEPARATOR 1-- and --SEPARATOR 2-- whatever numbers they were
                // loaded with.
                string name = item.IsSeparator ? "--SEPARATOR " + separatorIndex.ToString() + "--" : item.DisplayName;
                Document.MainCuiFile.UpdateWorkspaceConfig(name, item.Display, !item.IsNotCurrentWS);
                if (item.IsSeparator)
                {
                    separatorIndex++;
                }
            }

            Document.MainCuiFile.Save();
            // The quick access toolbar gets the workspace names only after the file is saved.
            EvnoTec.ZaldeLix.Internal.Windows.QuickAccessToolbarService.SetWorkspaceList(Document.MainCuiFile.Workspaces.GetWorkspaceNames());
        }
        /// <summary>
        /// WSListItem raises no change notification for Display or for order, so the source is
        /// detached and reattached to make the view rebuild its rows. The index is kept first
        /// because clearing ItemsSource clears the selection.
        /// </summary>
        internal void refresh()
        {
            int index = this.SelectedIndex;
            this.ItemsSource = null;
            this.ItemsSource = AllListItems;
            this.SelectedIndex = index;
        }
        /// <summary>
        /// 上移
        /// </summary>
        internal void moveUp()
        {
            if (null != this.SelectedItem)
            {
                if (this.SelectedItem is WSListItem listItem)
                {
                    // A -1 from MoveUp clears the selection, and refresh keeps it cleared.
                    this.SelectedIndex = AllListItems.MoveUp(listItem);
                }
                refresh();
            }
        }
        internal void moveDown()
        {
            if (null != this.SelectedItem)
            {
                if (this.SelectedItem is WSListItem listItem)
                {
                    this.SelectedIndex = AllListItems.MoveDown(listItem);
                }
                refresh();
            }
        }
        /// <summary>
        /// 插入分隔条
        /// </summary>
        internal void insertSeparator()
        {
            // Inserts the separator at the selected row's index, which pushes that row down and
            // selects the separator; with index 2 selected, the separator lands at 2 and the old
            // row moves to 3. An empty list gets one at index 0 even with nothing selected;
            // otherwise nothing selected means nothing is inserted.
            WSListItem listItem = this.SelectedItem as WSListItem;
            if (null != listItem || 0 == AllListItems?.Count)
            {
                int index = 0 == AllListItems.Count ? 0 : AllListItems.IndexOf(listItem);
                if (-1 != index)
                {
                    WSListItem listItemTemp = new WSListItem(null, true, true);
                    this.SelectedIndex = AllListItems.Insert(index, listItemTemp);
                }
            }
            refresh();
        }

        internal void removeSeparator()
        {
            if (null != this.SelectedItem)
            {
                if (this.SelectedItem is WSListItem listItem)
                {
                    // Only separator rows are deleted here, and the next selection comes from
                    // WSList.Remove.
                    if (listItem.IsSeparator)
                    {
                        this.SelectedIndex = AllListItems.Remove(listItem);
                    }
                }
                refresh();
            }
        }

        /// <summary>
        /// Separators are checked too. When the current-workspace combo box has no selection, it is
        /// rebuilt after the flags are set, so the rebuild sees every row checked.
        /// </summary>
        internal void checkAll()
        {
            foreach (WSListItem item in AllListItems)
            {
                if (null != item)
                {
                    item.Display = true;
                }
            }
            if (-1 == WSSettingsWindow.Instance?.currentWSComboBox?.SelectedIndex)
            {
                WSSettingsWindow.Instance.initCurrentWSComboBox();
            }
            refresh();
        }
        internal void unCheckAll()
        {
            foreach (WSListItem item in AllListItems)
            {
                // The current workspace keeps its check, matching its disabled check box, while
                // separators are unchecked like other rows.
                if (null != item && item.IsNotCurrentWS)
                {
                    item.Display = false;
                }
            }
            refresh();
        }

        private void listViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null == e || null == AllListItems || null == WSSettingsWindow.Instance)
            {
                return;
            }
            // Only the first added item is used; when no item is added, as when the selection is
            // cleared, the move flags keep their earlier values.
            WSListItem removeItem = e?.RemovedItems?.Count > 0 ? e?.RemovedItems[0] as WSListItem : null;
            WSListItem addItem = e?.AddedItems?.Count > 0 ? e?.AddedItems[0] as WSListItem : null;
            if (null != addItem)
            {
                // Index 0 disables moving up and the last index disables moving down, so in a
                // one-row list both are disabled.
                int index = AllListItems.IndexOf(addItem);
                if (0 == index)
                {
                    WSSettingsWindow.Instance.MoveUpEnable = false;
                }
                else
                {
                    WSSettingsWindow.Instance.MoveUpEnable = true;
                }

                if ((AllListItems.Count - 1) == index)
                {
                    WSSettingsWindow.Instance.MoveDownEnable = false;
                }
                else
                {
                    WSSettingsWindow.Instance.MoveDownEnable = true;
                }

            }
        }

        /// <summary>
        /// Rebuilds the menu on every mouse-up for the selected row: the move items are enabled by
        /// its position, and the delete item only for separators.
        /// </summary>
        private void listViewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            WSListItem listItem = this.SelectedItem as WSListItem;
            if (null == e || null == listItem)
            {
                return;
            }

            this.ContextMenu = null;
            ContextMenu contextMenu = new ContextMenu();
            addContextMenuItem(contextMenu, LocalResources.GetString("ID_CUI3421"), commandCheckAll); //(全部选中)
            addContextMenuItem(contextMenu, LocalResources.GetString("ID_CUI3432"), commandUnCheckAll); //(全部不选中)
            addContextMenuItemSeparator(contextMenu);

            addContextMenuItem(contextMenu, LocalResources.GetString("ID_CUI3433"), commandMoveUp, (!listItem.IsFirstItem)); //(上移)
            addContextMenuItem(contextMenu, LocalResources.GetString("ID_CUI3434"), commandMoveDown, (!listItem.IsLastItem)); //(下移)
            addContextMenuItemSeparator(contextMenu);

            addContextMenuItem(contextMenu, LocalResources.GetString("ID_CUI3435"), commandRemoveSeperator, listItem.IsSeparator); //(删除分隔条)

            if (contextMenu.Items.Count > 0)
            {
                this.ContextMenu = contextMenu;
            }
        }
        protected MenuItem addContextMenuItem(ContextMenu contextMenu, string text, RoutedEventHandler handler, bool enable = true)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = text;
            if (null != handler)
            {
                menuItem.Click += handler;
            }
            menuItem.IsEnabled = enable;
            contextMenu?.Items?.Add(menuItem);
            return menuItem;
        }
        protected void addContextMenuItemSeparator(ContextMenu contextMenu)
        {
            // A separator is added only after at least one item, so the menu never starts with
            // one.
            if (0 < contextMenu?.Items?.Count)
            {
                contextMenu.Items.Add(new Separator());
            }
        }

        /// <summary>
        /// These adapters let the menu's Click events, which pass RoutedEventArgs, reach the
        /// parameterless actions.
        /// </summary>
        internal void commandCheckAll(object sender, EventArgs e)
        {
            checkAll();
        }
        internal void commandUnCheckAll(object sender, EventArgs e)
        {
            unCheckAll();
        }

        internal void commandMoveUp(object sender, EventArgs e)
        {
            moveUp();
        }

        internal void commandMoveDown(object sender, EventArgs e)
        {
            moveDown();
        }

        internal void commandRemoveSeperator(object sender, EventArgs e)
        {
            removeSeparator();
        }

        /// <summary>
        /// 选择item
        /// </summary>
        private void listViewItemChecked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
            if (null == checkBox)
            {
                return;
            }
            //当前工作空间combobox
            //点击的是会工作空间，就刷新combobox
            if (null != WSSettingsWindow.Instance?.currentWSComboBox)
            {
                // The row container is found from the check box to reach its WSListItem. The combo
                // box is rebuilt only when it has no selection and the checked row is the
                // workspace named by WSCurrent.
                ListViewItem item = ObbeVoUtil.FindVisualParent<ListViewItem>(checkBox);
                if (-1 == WSSettingsWindow.Instance.currentWSComboBox.SelectedIndex)
                {
                    if (WSSettingsWindow.Instance.WSCurrent == (item.DataContext as WSListItem)?.DisplayName)
                    {
                        WSSettingsWindow.Instance.initCurrentWSComboBox();
                    }
                }
            }
        }
    }
}
