/*
 * The WSSETTINGS dialog. It picks the current workspace from the workspaces that are shown, and
 * lists every workspace and separator of the main customization file in a WSListView, where they
 * are checked, moved and separated. OK switches the host to the chosen workspace when it changed,
 * then saves the list with WSListView.saveData and closes; Cancel closes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The workspace settings dialog, which hosts the workspace list.
    /// </summary>
    public partial class WSSettingsWindow : Window
    {
        public static readonly DependencyProperty MoveUpEnableProperty = DependencyProperty.Register("MoveUpEnable", typeof(bool), typeof(WSSettingsWindow), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty MoveDownEnableProperty = DependencyProperty.Register("MoveDownEnable", typeof(bool), typeof(WSSettingsWindow), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The open dialog, or null; WSListView and WSListItem reach the dialog through it.
        /// </summary>
        internal static WSSettingsWindow Instance { get; private set; }

        /// <summary>
        /// The name of the host's current workspace, read from its WSCURRENT system variable each
        /// time.
        /// </summary>
        internal static string CurrentWSName
        {
            get { return EvnoTec.ZaldeLix.ApplicationServices.Core.Application.GetSystemVariable("WSCURRENT") as string; }
        }

        /// <summary>
        /// The workspace chosen as current: the host's at first, then the last one picked in
        /// currentWSComboBox. It is kept while the combo box has no selection, so
        /// initCurrentWSComboBox can select it again.
        /// </summary>
        internal string WSCurrent { get; private set; }

        /// <summary>
        /// Bound to the Move Up button's IsEnabled; WSListView sets it from the selected row.
        /// </summary>
        public bool MoveUpEnable
        {
            get { return (bool)GetValue(MoveUpEnableProperty); }
            set { SetValue(MoveUpEnableProperty, value); }
        }

        /// <summary>
        /// Bound to the Move Down button's IsEnabled; WSListView sets it from the selected row.
        /// </summary>
        public bool MoveDownEnable
        {
            get { return (bool)GetValue(MoveDownEnableProperty); }
            set { SetValue(MoveDownEnableProperty, value); }
        }

        /// <summary>
        /// Instance is set first, because the list's handlers use it as soon as it shows rows.
        /// </summary>
        public WSSettingsWindow()
        {
            Instance = this;
            InitializeComponent();
            Title = LocalResources.GetString("IDS_WorkspaceSettings");
            currentWSLabel.Text = LocalResources.GetString("IDS_CurrentWorkspace");
            listLabel.Text = LocalResources.GetString("IDS_WorkspaceDisplayOrder");
            moveUpButton.Content = LocalResources.GetString("ID_CUI3433");//(上移)
            moveDownButton.Content = LocalResources.GetString("ID_CUI3434");//(下移)
            insertSeparatorButton.Content = LocalResources.GetString("IDS_AddSeparator");
            removeSeparatorButton.Content = LocalResources.GetString("ID_CUI3435");//(删除分隔条)
            okButton.Content = LocalResources.GetString("IDS_OK");
            cancelButton.Content = LocalResources.GetString("ID_CUI3428");//(取消)

            WSCurrent = CurrentWSName;
            // initData opens the customization files when no editor has them open.
            wsListView.initData();
            wsListView.refresh();
            initCurrentWSComboBox();

            SourceInitialized += wSSettingsWindowSourceInitialized;
            Closed += wSSettingsWindowClosed;
        }

        /// <summary>
        /// Main-frame help is turned off before the modal window is shown and turned back on only
        /// after ShowModalWindow returns.
        /// </summary>
        internal static void WSSettingsCommand()
        {
            EvnoTec.ZaldeLix.Windows.Data.RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(false);
            // A workspace saved by WSSAVE is written to the file, so the files are read again.
            Document.CloseAll();
            WSSettingsWindow wsSettingsWindow = new WSSettingsWindow();
            EvnoTec.ZaldeLix.ApplicationServices.Core.Application.ShowModalWindow(EvnoTec.ZaldeLix.ApplicationServices.Core.Application.MainWindow.Handle, wsSettingsWindow, false);
            EvnoTec.ZaldeLix.Windows.Data.RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(true);
        }

        /// <summary>
        /// Lists the checked workspaces of the list, in its order, and selects the one WSCurrent
        /// names (ignoring case); when it is not among them, nothing is selected.
        /// </summary>
        internal void initCurrentWSComboBox()
        {
            if (null == currentWSComboBox)
            {
                return;
            }
            currentWSComboBox.Items.Clear();
            foreach (WSListItem item in wsListView.AllListItems)
            {
                if (null == item || item.IsSeparator || !item.Display)
                {
                    continue;
                }
                currentWSComboBox.Items.Add(item.DisplayName);
                if (string.Compare(item.DisplayName, WSCurrent, true, CultureInfo.InvariantCulture) == 0)
                {
                    currentWSComboBox.SelectedIndex = currentWSComboBox.Items.Count - 1;
                }
            }
        }

        private void currentWSComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the items leaves no selection, and WSCurrent keeps its name.
            string name = currentWSComboBox.SelectedItem as string;
            if (!string.IsNullOrEmpty(name))
            {
                WSCurrent = name;
            }
        }

        private void moveUpButtonClicked(object sender, RoutedEventArgs e)
        {
            wsListView.moveUp();
        }

        private void moveDownButtonClicked(object sender, RoutedEventArgs e)
        {
            wsListView.moveDown();
        }

        private void insertSeparatorButtonClicked(object sender, RoutedEventArgs e)
        {
            wsListView.insertSeparator();
        }

        private void removeSeparatorButtonClicked(object sender, RoutedEventArgs e)
        {
            wsListView.removeSeparator();
        }

        /// <summary>
        /// The host switches workspace before the list is saved, so saveData marks the chosen
        /// workspace as the current one.
        /// </summary>
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(WSCurrent) && string.Compare(WSCurrent, CurrentWSName, true, CultureInfo.InvariantCulture) != 0)
            {
                EvnoTec.ZaldeLix.ApplicationServices.Core.Application.SetSystemVariable("WSCURRENT", WSCurrent);
            }
            wsListView.saveData();
            Close();
        }

        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Escape closes the dialog as Cancel does, seen before the focused control can use it.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (Key.Escape == e?.Key)
            {
                Close();
                e.Handled = true;
            }
        }

        private void wSSettingsWindowSourceInitialized(object sender, EventArgs e)
        {
            ObbeVoUtil.HideMinimizeMaximizeButtons(this);
        }

        private void wSSettingsWindowClosed(object sender, EventArgs e)
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
