// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>A button of the live ribbon.</summary>
    public class RibbonButton : RibbonItem
    {
        private bool mShowText;
        private RibbonItemSize mSize;

        public bool ShowText
        {
            get { return mShowText; }
            set { mShowText = value; }
        }

        public RibbonItemSize Size
        {
            get { return mSize; }
            set { mSize = value; }
        }
    }
}
