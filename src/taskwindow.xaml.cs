/*
 * Shows a modal confirmation dialog with a warning icon, a hint, a remove button, a keep button
 * and an optional "always" checkbox, owned by the main customization window. The caller sizes it
 * through the constructor and fills every caption through setLocalResources before showing it.
 * While the checkbox is ticked the keep button is disabled, so the only choice left is to remove.
 * Either button sets DialogResult, detaches the checkbox handlers and closes the window;
 * CheckState then tells the caller what the checkbox held.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// 任务窗体
    /// </summary>
    public partial class TaskWindow : Window
    {
        /// <summary>
        /// Static so the XAML can bind the icon through x:Static; it is loaded once, when the type
        /// is first used.
        /// </summary>
        public static ImageSource HintImageSource
            = RibbonUtil.GetImageSource(imageName: "ZWRC_CUIWARNING");

        /// <summary>
        /// 是否选中提示
        /// </summary>
        public bool CheckState
        {
            // Treats an indeterminate (null) checkbox state as unchecked.
            get { return removeAlwaysCheckBox.IsChecked == true; }
            set { removeAlwaysCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// 任务窗体
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="initialCheckState"></param>
        /// <param name="showCheckBox"></param>
        public TaskWindow(double width, double height, bool initialCheckState = false, bool showCheckBox = true)
        {
            InitializeComponent();
            Owner = MainWindow.Instance;
            // Hooked before IsChecked is set below, so the initial state already enables or
            // disables the keep button.
            removeAlwaysCheckBox.Checked += removeAlwaysCheckBoxCheckStateChanged;
            removeAlwaysCheckBox.Unchecked += removeAlwaysCheckBoxCheckStateChanged;

            Width = width;
            Height = height;
            removeAlwaysCheckBox.IsChecked = initialCheckState;
            // Hidden rather than Collapsed, so the button row keeps its layout when the checkbox
            // is not offered.
            removeAlwaysCheckBox.Visibility = showCheckBox ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// 设置本地资源
        /// </summary>
        /// <param name="title"></param>
        /// <param name="hint"></param>
        /// <param name="button1Text"></param>
        /// <param name="button2Text"></param>
        /// <param name="checkBoxText"></param>
        public void setLocalResources(string title, string hint, string button1Text, string button2Text, string checkBoxText)
        {
            Title = title;
            hintTextBlock.Text = hint;
            removeButtonTextBlock.Text = button1Text;
            reserveButtonTextBlock.Text = button2Text;
            removeAlwaysCheckBox.Content = checkBoxText;
        }

        /// <summary>
        /// 移除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Unsubscribing before Close keeps the handler from touching reserveButton while the
            // window is torn down.
            removeAlwaysCheckBox.Checked -= removeAlwaysCheckBoxCheckStateChanged;
            removeAlwaysCheckBox.Unchecked -= removeAlwaysCheckBoxCheckStateChanged;
            Close();
        }

        /// <summary>
        /// 保留事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reserveButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            removeAlwaysCheckBox.Checked -= removeAlwaysCheckBoxCheckStateChanged;
            removeAlwaysCheckBox.Unchecked -= removeAlwaysCheckBoxCheckStateChanged;
            Close();
        }

        /// <summary>
        /// 选中状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeAlwaysCheckBoxCheckStateChanged(object sender, RoutedEventArgs e)
        {
            // Only a real true/false value changes the button; for example, ticking the box
            // disables Keep and unticking it enables Keep again.
            if ((sender as CheckBox)?.IsChecked is bool isChecked) reserveButton.IsEnabled = !isChecked;
        }
    }
}
