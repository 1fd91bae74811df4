// Stand-in for the ZaldeLix CAD program's API (its ribbon library); not part of the editor.
namespace EvnoTec.ZaldeLix.Ribbon
{
    /// <summary>A live ribbon drop-down whose entries come from the program's data.</summary>
    public class RibbonDataBoundDropDown : EvnoTec.Windows.RibbonItem
    {
        private bool mShowText;
        private EvnoTec.Windows.RibbonItemSize mSize;

        public bool ShowText
        {
            get { return mShowText; }
            set { mShowText = value; }
        }

        public EvnoTec.Windows.RibbonItemSize Size
        {
            get { return mSize; }
            set { mSize = value; }
        }
    }
}
