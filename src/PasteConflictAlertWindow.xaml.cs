/*
 * Modal dialog that asks how to resolve a name clash during a paste. ShowDialog fills in the
 * message, shows the window modally and returns the choice. Each button handler stores its choice
 * in Result and then closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Ribbon;
using EvnoTec.ZaldeLix.ApplicationServices;
using EvnoTec.ZaldeLix.DatabaseServices;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for PasteConflictAlertWindow.xaml
    /// </summary>
    public partial class PasteConflictAlertWindow : Window
    {
        internal DialogResult Result { get; set; }

        #region CanstructorAndDestructor
        public PasteConflictAlertWindow()
        {
            this.InitializeComponent();

            // Loads the warning image and the localized captions once, when the window is built.
            alertImage.Source = RibbonUtil.GetImageSource(null, null, "ZWRC_CUIWARNING", true, RibbonUtil.ImageColorTheme.ZERO, false);
            this.Title = LocalResources.GetString("IDS_RepeatedElement");
            renameButton.Content = LocalResources.GetString("IDS_RenameButton");
            renameAllButton.Content = LocalResources.GetString("IDS_RenameAllButton");
            replaceButton.Content = LocalResources.GetString("IDS_PlaceButton");
            replaceAllButton.Content = LocalResources.GetString("IDS_PlaceAllButton");
            cancelButton.Content = LocalResources.GetString("IDS_CancelButton");

        }
        #endregion


        public static DialogResult ShowDialog(string name, string msgBody)
        {
            //Create AlertWindow
            PasteConflictAlertWindow dlg = new PasteConflictAlertWindow();
            // msgBody is a format string and {0} receives name. For example, "{0} exists" with
            // name "Tab1" gives "Tab1 exists"; a placeholder such as {1} makes Format throw.
            dlg.messageLabel.Content = string.Format(msgBody, name);
            //Walkaround of modal window
            if (HostApplicationServices.Current == null)
            {
                // Without current host services the window uses plain WPF ShowDialog; otherwise
                // the host shows it modal over its main window.
                dlg.ShowDialog();
            }
            else
            {
                ApplicationServices.Core.Application.ShowModalWindow(ApplicationServices.Core.Application.MainWindow.Handle, dlg);
            }
            // Closing the window through the title bar sets no choice, so Result keeps its default
            // value of 0, which is Cancel.
            return dlg.Result;
        }

        #region Event Handler

        private void renameButtonClicked(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.Rename;
            this.Close();
        }

        private void renameAllButtonClicked(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.RenameAll;
            this.Close();
        }

        private void replaceButtonClicked(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.Replace;
            this.Close();
        }

        private void replaceAllButtonClicked(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.ReplaceAll;
            this.Close();
        }

        private void cancelButtonClicked(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Enum UserOptions Definition
        /// <summary>
        /// Cancel is 0, so an unset result reads as Cancel.
        /// </summary>
        public enum DialogResult
        {
            Cancel = 0,
            Rename = 1,
            RenameAll = 2,
            Replace = 3,
            ReplaceAll = 4,
        }



        #endregion
    }
}
