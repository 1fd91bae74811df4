/*
 * Dialog content that captures a key combination, shows which command already uses it, and closes
 * its hosting Windows Forms form with OK or Cancel. Each change in the KeyTextBox is looked up in
 * KeyCommandMap; OK asks for confirmation before it accepts a combination that is taken.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region [using]

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Forms.Integration;
    using Windows.Data;
    using Windows.Presentation;

    #endregion

    /// <summary>
    ///  Summary description for KeysEditControl.
    /// </summary>
    public partial class KeysEditControl : PropertyEditControl
    {
        public string       Keys { get { return keyTextBox.Text; } }

        /// <summary>
        /// Loaded once per process; the OK handler compares the displayed text against this exact
        /// string to tell a free combination from a taken one.
        /// </summary>
        private static string       mUnassignedString = LocalResources.GetString("ID_DLG0010");

        /// <summary>
        /// keys must not be null, because its length is read to select the whole text. Setting Text
        /// raises TextChanged when the value differs from the current one, and that fills
        /// assignedTextBlock before the dialog is shown.
        /// </summary>
        public KeysEditControl(string keys)
        {
            this.InitializeComponent();

            mFormTitle = LocalResources.GetString("ID_INFO3730");

            hintLabel.Content = LocalResources.GetString("ID_DLG0006");
            assignedToLabel.Content = LocalResources.GetString("ID_DLG0007");
            okButton.Content = LocalResources.GetString("ID_DLG0002");
            cancelButton.Content = LocalResources.GetString("ID_DLG0003");
            
            keyTextBox.Text = keys;
            keyTextBox.Focus();
            keyTextBox.Select(0, keys.Length);
        }

        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            if (null != ParentForm)
            {
                ParentForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                ParentForm.Close();
            }
        }

        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            if ((assignedTextBlock.Text != mUnassignedString))
            {
                string warn = LocalResources.GetString("ID_DLG0008");
                string msg = string.Format(warn, assignedTextBlock.Text);

                // The message is the combination, a space, the formatted warning that names the
                // command now using it, and then the ID_DLG0009 text.
                warn = keyTextBox.Text + " " + msg + LocalResources.GetString("ID_DLG0009");

                // bug: 10637, default button
                MessageBoxResult messageBoxResult = MainWindow.ShowMessageBox(warn, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (MessageBoxResult.Cancel == messageBoxResult)
                {
                    // Cancelling the warning empties the combination, so Keys returns an empty
                    // string, and closes the form with DialogResult.Cancel.
                    keyTextBox.Text = "";
                    this.cancelButtonClicked(null, e);
                    return;
                }
            }

            if (null != ParentForm)
            {
                ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                ParentForm.Close();
            }
        }

        private void keyTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            string keys = keyTextBox.Text;
            // Empty text skips the lookup; a null or empty command name from KeyCommandMap shows
            // the unassigned string instead.
            keys = (0 < keys.Length) ? KeyCommandMap.getCommand(keys) : null;
            assignedTextBlock.Text = (!string.IsNullOrEmpty(keys)) ? (keys) : mUnassignedString;
        }
    }
}
