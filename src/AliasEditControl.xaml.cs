/*
 * Dialog content that edits the aliases of a toolbar, menu, tool panel or dashboard panel, one
 * alias a line, and closes its hosting Windows Forms form with OK or Cancel. OK refuses an alias
 * that another element of the same collection already has (ExistingAliases, less the element's own
 * aliases); AliasEditor shows it from the property grid.
 */
using System;
using System.Collections.Specialized;
using System.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for AliasEditControl.xaml
    /// </summary>
    public partial class AliasEditControl : PropertyEditControl
    {
        private StringCollection mAliases;

        /// <summary>
        /// The aliases of all elements of the edited element's collection, its own included; set
        /// by PropertySpecWithMemberNameAndObject before the editor opens, null when unknown.
        /// </summary>
        public static StringCollection ExistingAliases { get; set; }

        /// <summary>
        /// The edited aliases: the given collection until OK changes them, then a new one.
        /// </summary>
        public StringCollection Aliases
        {
            get
            {
                return mAliases;
            }
        }

        public AliasEditControl(StringCollection aliases)
        {
            InitializeComponent();
            mFormTitle = LocalResources.GetString("IDS_Aliases");
            aliasLabel.Content = LocalResources.GetString("IDS_AliasesOnePerLine");
            okButton.Content = LocalResources.GetString("ID_DLG0002");
            cancelButton.Content = LocalResources.GetString("ID_DLG0003");
            mAliases = aliases;
            string text = "";
            if (aliases != null)
            {
                foreach (string alias in aliases)
                {
                    text += alias + Environment.NewLine;
                }
            }
            aliasTextBox.Text = text.TrimEnd();
            aliasTextBox.Focus();
            aliasTextBox.SelectAll();
        }

        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            if (ParentForm != null)
            {
                ParentForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                ParentForm.Close();
            }
        }

        /// <summary>
        /// Takes each non-empty line, trimmed, once (ignoring case). An alias that is not one of
        /// the element's own and that ExistingAliases holds is refused with a message, and the
        /// dialog stays open.
        /// </summary>
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            StringCollection aliases = new StringCollection();
            string[] lines = aliasTextBox.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string alias = line.Trim();
                if (alias.Length == 0 || contains(aliases, alias))
                {
                    continue;
                }
                if (!contains(mAliases, alias) && contains(ExistingAliases, alias))
                {
                    MainWindow.ShowMessageBox(string.Format(LocalResources.GetString("IDS_AliasInUse"), alias), MessageBoxButton.OK, MessageBoxImage.Warning);
                    aliasTextBox.Focus();
                    return;
                }
                aliases.Add(alias);
            }

            if (!sameAliases(mAliases, aliases))
            {
                mAliases = aliases;
                PropertyControl.MarkDirtyAndUpdate();
            }
            if (ParentForm != null)
            {
                ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                ParentForm.Close();
            }
        }

        private static bool contains(StringCollection aliases, string alias)
        {
            if (aliases != null)
            {
                foreach (string item in aliases)
                {
                    if (string.Equals(item, alias, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same aliases in the same order; a null list counts as empty.
        /// </summary>
        private static bool sameAliases(StringCollection oldAliases, StringCollection newAliases)
        {
            int count = oldAliases?.Count ?? 0;
            if (count != newAliases.Count)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (oldAliases[i] != newAliases[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
