/*
 * Asks for the text to find in the customization tree and, for a replace, the text to put in its
 * place. The main window does the search once the dialog closes with OK.
 */
using System.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The find and replace dialog of the customization tree.
    /// </summary>
    public partial class FindReplaceWindow : Window
    {
        /// <summary>
        /// The text to find.
        /// </summary>
        internal string SearchText => searchTextBox.Text;

        /// <summary>
        /// The replacement, or null when the dialog only finds.
        /// </summary>
        internal string ReplaceText => replaceTextBox.Visibility == Visibility.Visible ? replaceTextBox.Text : null;

        internal bool IgnoreCase => ignoreCaseCheckBox.IsChecked == true;

        public FindReplaceWindow(bool replace, string searchText)
        {
            InitializeComponent();
            Title = LocalResources.GetString(replace ? "IDS_Replace" : "IDS_Find");
            searchLabel.Text = LocalResources.GetString("IDS_FindWhat");
            replaceLabel.Text = LocalResources.GetString("IDS_ReplaceWith");
            ignoreCaseCheckBox.Content = LocalResources.GetString("IDS_IgnoreCase");
            okButton.Content = LocalResources.GetString("IDS_OK");
            cancelButton.Content = LocalResources.GetString("ID_CUI3428");
            searchTextBox.Text = searchText ?? "";
            if (!replace)
            {
                replaceLabel.Visibility = Visibility.Collapsed;
                replaceTextBox.Visibility = Visibility.Collapsed;
            }
            Loaded += (sender, e) => searchTextBox.Focus();
        }

        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
