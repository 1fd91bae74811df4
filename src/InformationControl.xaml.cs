/*
 * Shows a bold title above a wrapping description; the write-only Title and Description properties
 * put their values straight into the two TextBlocks named in the markup.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region [using]

    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    ///  Summary description for InformationControl.
    /// </summary>
    public partial class InformationControl : System.Windows.Controls.UserControl
    {
        public string Title
        {
            set { titleTextBlock.Text = value; }
        }

        public string Description
        {
            set { descriptionTextBlock.Text = value; }
        }

        public InformationControl()
        {
            InitializeComponent();
        }
    }
}
