// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
using System.Collections.ObjectModel;

namespace EvnoTec.Windows
{
    /// <summary>The content of a live ribbon panel: its title and items.</summary>
    public class RibbonPanelSource
    {
        private readonly Collection<RibbonItem> mItems = new Collection<RibbonItem>();
        private string mTitle;
        private object mTag;

        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public Collection<RibbonItem> Items
        {
            get { return mItems; }
        }

        /// <summary>Any object the user of the panel attaches.</summary>
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
    }
}
