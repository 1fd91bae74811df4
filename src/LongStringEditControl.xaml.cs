//-----------------------------------------------------------------------------
//----- LongStringEditControl.xaml.cs : LongStringEditControl (User Control) class
//-----------------------------------------------------------------------------
using System;
using System.Windows.Controls;
using System.Windows.Forms;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for LongStringEditControl.xaml
    /// </summary>
    public partial class LongStringEditControl : PropertyEditControl
    {
        private string mOriginalLongString;


        /// <summary>
        /// "Cancel" command button delegate.
        /// </summary>
        /// <param name="sender">The control that triggered this event.</param>
        /// <param name="e">Not used.</param>
        private void cancelButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without a hosting Windows Forms form, Cancel does nothing.
            if (this.ParentForm != null)
            {
                // The result is set before Close so that a caller that showed the form with
                // ShowDialog receives Cancel.
                this.ParentForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.ParentForm.Close();

            }
        }

        /// <summary>
        /// "OK" command button delegate.
        /// </summary>
        /// <param name="sender">The control that triggered this event.</param>
        /// <param name="e">Not used.</param>
        private void okButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // This runs before the null check and whether or not the text changed, so OK always
            // updates the property, even when no host form exists.
            PropertyControl.MarkDirtyAndUpdate();
            if (this.ParentForm != null)
            {
                this.ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.ParentForm.Close();
            }
        }

        /// <summary>
        /// The edited string.
        /// </summary>
        public String LongString
        {
            get
            {
                // The text box is null only before InitializeComponent has run, and then this
                // returns null. Afterwards it returns the current text, edits included.
                return longStringTextBox?.Text;
            }
        }

        public LongStringEditControl(String longString)
        {
            // This must come first because it creates the named controls used below. Otherwise the
            // following lines would throw.
            InitializeComponent();
            mFormTitle = LocalResources.GetString("ID_DLG0011");
            okButton.Content = LocalResources.GetString("ID_DLG0002");
            cancelButton.Content = LocalResources.GetString("ID_DLG0003");
            mOriginalLongString = longString;
            longStringTextBox.Text = longString;
            // The text is focused and then fully selected, so typing replaces the whole value at
            // once.
            longStringTextBox.Focus();
            longStringTextBox.SelectAll();
        }
    }
}
