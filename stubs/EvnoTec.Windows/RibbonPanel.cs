// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>A panel of the live ribbon, showing its source.</summary>
    public class RibbonPanel
    {
        private RibbonPanelSource mSource;

        public RibbonPanelSource Source
        {
            get { return mSource; }
            set { mSource = value; }
        }
    }
}
