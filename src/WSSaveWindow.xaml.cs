/*
 * Asks for a workspace name and saves the current layout under it. The editable combo box lists
 * the existing workspace names without separators, so the user can pick one to overwrite or type a
 * new one. Pressing Save checks the name, asks before replacing an existing workspace, then passes
 * the name to RibbonUpdataEngine.WorkspaceSaveAs and closes the window.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// WSSaveWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WSSaveWindow : Window
    {
        /// <summary>
        /// The combo box's text, which holds either the typed name or the picked entry.
        /// </summary>
        internal string WorkspaceName => workspaceNamesComboBox?.Text;

        public WSSaveWindow()
        {
            InitializeComponent();
            initWorkspaceNamesComboBox();
            Title = LocalResources.GetString("ID_CUI3426");//(保存工作空间)
            label.Text = LocalResources.GetString("ID_CUI3427");//(工作空间名称(N)：)
            saveButton.Content = LocalResources.GetString("ID_CUI3738");//(保存)
            cancelButton.Content = LocalResources.GetString("ID_CUI3428");//(取消)
            // Focus is set on Loaded, when the combo box can take it, and the handler removes
            // itself so it runs only once.
            workspaceNamesComboBox.Loaded += workspaceNamesComboBoxLoaded;
            // The window handle that the caption-button change needs exists only from
            // SourceInitialized on.
            SourceInitialized += wSSaveWindowSourceInitialized;
        }
        ~WSSaveWindow()
        {
            SourceInitialized -= wSSaveWindowSourceInitialized;
        }
        /// <summary>
        /// Main-frame help is turned off before the modal window is shown and turned back on only
        /// after ShowModalWindow returns.
        /// </summary>
        internal static void WSSaveCommand()
        {
            EvnoTec.ZaldeLix.Windows.Data.RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(false);
            // A workspace saved before is written to the file, so the files are read again.
            Document.CloseAll();
            WSSaveWindow WSSavedWindow = new WSSaveWindow();
            EvnoTec.ZaldeLix.ApplicationServices.Core.Application.ShowModalWindow(EvnoTec.ZaldeLix.ApplicationServices.Core.Application.MainWindow.Handle, WSSavedWindow, false);
            EvnoTec.ZaldeLix.Windows.Data.RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(true);
        }

        internal void initWorkspaceNamesComboBox()
        {
            if (null == workspaceNamesComboBox)
            {
                return;
            }
            if (null == Document.MainCuiDoc)
            {
                Document.OpenAllCUIFiles();
            }
            workspaceNamesComboBox.Items.Clear();
            var collection = Document.MainCuiFile?.Workspaces?.GetWorkspaceNames();
            if (null != collection)
            {
                foreach (string item in collection)
                {
                    // Names containing the separator token are skipped, so a separator cannot be
                    // chosen as the save target.
                    if (!string.IsNullOrEmpty(item) && !Regex.IsMatch(item, @"--SEPARATOR [0-9]*--"))  //分隔符不加入到新的工作空间里面
                    {
                        workspaceNamesComboBox.Items.Add(item);
                    }
                }
            }
        }

        internal void workspaceNamesComboBoxLoaded(object sender, EventArgs e)
        {
            if (null != workspaceNamesComboBox)
            {
                workspaceNamesComboBox.Focus();
                workspaceNamesComboBox.Loaded -= workspaceNamesComboBoxLoaded;
            }
        }

        private void wSSaveWindowSourceInitialized(object sender, EventArgs e)
        {
            ObbeVoUtil.HideMinimizeMaximizeButtons(this);
        }

        private void saveButtonClicked(object sender, RoutedEventArgs e)
        {
            string name = WorkspaceName;
            if (string.IsNullOrEmpty(name))
            {
                System.Windows.Forms.MessageBox.Show(LocalResources.GetString("ID_CUI3554"), LocalResources.GetString("ID_CUI3553"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation); //(工作空间名称不能为空！)，(无效名称)
                return;
            }

            // The empty check above runs on the raw text. After trimming, a name of only spaces
            // becomes empty and is rejected below, and "  Draft  " is saved as "Draft".
            name = name.Trim();
            // Rejects a trimmed name that contains any listed character or is longer than 255
            // characters.
            if (name.IndexOfAny(new char[] { '<', '>', '/', '\\', '\"', ':', ';', '?', '*', '|', ',', '=', '`' }) != -1 || name.Length > 255 || name.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(LocalResources.GetString("ID_CUI_RENAMEWSPACE_MESSAGE"), MainWindow.ApplicationCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            // Only an explicit Replace (true) continues; Cancel, Escape or closing the prompt
            // leaves this window open for another name.
            if (Document.MainCuiDoc.CUIFile.Workspaces.Contains(name))//工作空间“xxx”已存在，是否替换？
            {
                var replace = MessageWindow.Show(MainWindow.ApplicationCaption, System.Windows.MessageBoxImage.Exclamation, "\"" + name + "\" " + LocalResources.GetString("ID_CUI3737"), LocalResources.GetString("ID_CUI3739"), LocalResources.GetString("ID_CUI3428"), this); //(替换)，(取消)
                if (true != replace)
                {
                    return;
                }
            }

            if (!string.IsNullOrEmpty(name))
            {
                EvnoTec.ZaldeLix.Windows.Data.RibbonUpdataEngine.Instance()?.WorkspaceSaveAs(name);
                Close();
            }
        }
        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Preview handling sees F1 and Escape before the focused combo box can use them; F1 opens
        /// this dialog's help topic.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (Key.F1 == e?.Key)
            {
                EvnoTec.ZaldeLix.ApplicationServices.Application.InvokeHelp(null, "WSSAVE_dia");
                e.Handled = true;
            }
            else if (Key.Escape == e?.Key)
            {
                Close();
                e.Handled = true;
            }
        }
    }
}
