/*
 * Holds the brushes, sizes, margins and font shared by the customization UI. The two theme brushes
 * and ToolBarButtonUseLargeImage are read again on each access, so they follow the current theme
 * and host setting. The other values are set when the class is first initialized.
 */
using System.Text;
using System.Windows.Media;
using System.Windows;
using EvnoTec.Windows.Themes;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class StaticResources
    {
        // Colors
        public static SolidColorBrush ThemeBackgroundBrush { get { return new SolidColorBrush(ThemeManager.PaletteSettings.CurrentTheme.ToolbarBackgroundColor); } }
        /// <summary>
        /// Like the background brush, a new SolidColorBrush is built from the current theme on
        /// every get, so each caller receives its own brush.
        /// </summary>
        public static SolidColorBrush ThemeTextBrush { get { return new SolidColorBrush(ThemeManager.PaletteSettings.CurrentTheme.OverallTextColor); } }

        /// <summary>
        /// These refer to the system brushes as read when the class is initialized.
        /// </summary>
        public static SolidColorBrush ControlTextBrush = SystemColors.ControlTextBrush;
        public static SolidColorBrush HighlightTextBrush = SystemColors.HighlightTextBrush;
        public static SolidColorBrush HighlightBrush = SystemColors.HighlightBrush;
        public static SolidColorBrush UnFocusedHighlightBrush = SystemColors.InactiveSelectionHighlightBrush;

        /// <summary>
        /// Hover and click states use fixed RGB colors that do not change with the theme.
        /// </summary>
        public static SolidColorBrush HoverBrush = new SolidColorBrush(Color.FromRgb(229, 241, 251));
        public static SolidColorBrush HoverBorderBrush = new SolidColorBrush(Color.FromRgb(30, 135, 218));
        public static SolidColorBrush ClickedBrush = new SolidColorBrush(Color.FromRgb(204, 228, 247)); // used
        public static SolidColorBrush ClickedBorderBrush = new SolidColorBrush(Color.FromRgb(0, 84, 153)); // used

        // Buttons
        public static double ExpanderHeaderMinHeight = 25.0;
        public static double SplitterWidthOrHeight = 3.0;
        /// <summary>
        /// Static fields initialize in textual order, so this line must stay below the two fields
        /// it reads: 25 + 2 × 3 = 31.
        /// </summary>
        public static double ExpanderHeaderMinHeightWithTwoSplitters = ExpanderHeaderMinHeight + 2 * SplitterWidthOrHeight;

        public static double SmallImageWidth = 16.0;
        public static double SmallImageHeight = 16.0;
        public static double LargeImageWidth = 32.0;
        public static double LargeImageHeight = 32.0;

        /// <summary>
        /// The host is queried on every access rather than the value being stored.
        /// </summary>
        public static bool ToolBarButtonUseLargeImage { get { return CustomizationHostServices.Instance().ToolBarUseLargeImage(); } } // used

        public static double NormalControlHeight = 22.0;
        /// <summary>
        /// Controls get 1 unit of margin above and below; the last control keeps only the top one,
        /// so no space follows it.
        /// </summary>
        public static Thickness NormalControlMargin = new Thickness(0.0,1.0,0.0,1.0);
        public static Thickness LastControlMargin = new Thickness(0.0, 1.0, 0.0, 0.0);

        /// <summary>
        /// The family name comes from a localized resource, so the font can differ by language.
        /// </summary>
        public static FontFamily FontFamily = new FontFamily(LocalResources.GetString("IDS_FontSetting"));

    }
}
