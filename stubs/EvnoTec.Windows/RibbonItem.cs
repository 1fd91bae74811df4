// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>A control of the live ribbon.</summary>
    public class RibbonItem
    {
        private string mId;
        private string mName;
        private string mText;
        private bool mAllowInToolBar;

        public string Id
        {
            get { return mId; }
            set { mId = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        /// <summary>Whether the control may also be placed on a toolbar.</summary>
        public bool AllowInToolBar
        {
            get { return mAllowInToolBar; }
            set { mAllowInToolBar = value; }
        }
    }
}
