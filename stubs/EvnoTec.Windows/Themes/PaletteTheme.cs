// Stand-in for the ZaldeLix CAD program's API (its themes); not part of the editor.
using System.Windows.Media;

namespace EvnoTec.Windows.Themes
{
    /// <summary>The colours of a palette theme.</summary>
    public class PaletteTheme
    {
        public Color ToolbarBackgroundColor
        {
            get { return Color.FromRgb(245, 245, 245); }
        }

        public Color OverallTextColor
        {
            get { return Colors.Black; }
        }
    }
}
