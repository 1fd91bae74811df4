// Stand-in for the ZaldeLix CAD program's API (its themes); not part of the editor.
namespace EvnoTec.Windows.Themes
{
    /// <summary>The program's colour themes.</summary>
    public static class ThemeManager
    {
        private static readonly PaletteSettings sPaletteSettings = new PaletteSettings();

        public static PaletteSettings PaletteSettings
        {
            get { return sPaletteSettings; }
        }
    }
}
