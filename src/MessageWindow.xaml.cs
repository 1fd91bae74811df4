/*
 * Shows a modal message with two buttons and an optional icon, centred on the window that owns it.
 * Show returns true when the first button is pressed and false for the second button or Escape;
 * WSSaveWindow tests the result with true != replace.
 */
using System.Windows;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class MessageWindow : Window
    {
        /// <summary>
        /// Read by the icon binding through the converter. It has no change notification, so it is
        /// set in the constructor before the window is shown.
        /// </summary>
        public MessageBoxImage MessageBoxImage { get; set; }
        public MessageWindow(string title, MessageBoxImage messageBoxImage, string text, string button1, string button2, Window owner)
        {
            InitializeComponent();

            Title = title;
            MessageBoxImage = messageBoxImage;
            textBlock.Text = text;
            okButton.Content = button1;
            cancelButton.Content = button2;
            Owner = owner;
        }
        public static bool? Show(string title, MessageBoxImage messageImage, string text, string button1, string button2, Window owner)
        {
            MessageWindow messageWindow = new MessageWindow(title, messageImage, text, button1, button2, owner);
            return messageWindow.ShowDialog();
        }
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // F1 is marked handled, so this dialog does nothing on it.
            if (Key.F1 == e?.Key)
            {
                e.Handled = true;
            }
            else if (Key.Escape == e?.Key)
            {
                DialogResult = false;
                e.Handled = true;
                Close();
            }
        }
    }
}
