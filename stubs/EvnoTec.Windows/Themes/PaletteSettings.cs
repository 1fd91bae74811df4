// Stand-in for the ZaldeLix CAD program's API (its themes); not part of the editor.
namespace EvnoTec.Windows.Themes
{
    /// <summary>The palettes' theme settings.</summary>
    public class PaletteSettings
    {
        private readonly PaletteTheme mCurrentTheme = new PaletteTheme();

        /// <summary>The theme in use: the stand-in's program has only its light theme.</summary>
        public PaletteTheme CurrentTheme
        {
            get { return mCurrentTheme; }
        }
    }
}
