// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A sub-panel inside a ribbon row; it holds rows of its own.</summary>
    [Serializable]
    public class RibbonRowPanel : RibbonItem
    {
        private RibbonItemCollection mItems;
        private RibbonRowPanelResizeStyle mResizeStyle;

        protected RibbonRowPanel()
        {
        }

        public RibbonRowPanel(RibbonRow parent) : base(parent)
        {
        }

        public RibbonItemCollection Items
        {
            get { return mItems ?? (mItems = new RibbonItemCollection(this)); }
        }

        public RibbonRowPanelResizeStyle ResizeStyle
        {
            get { return mResizeStyle; }
            set { mResizeStyle = value; }
        }

        /// <summary>From another sub-panel also takes its resize style and copies of its rows.</summary>
        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonRowPanel rowPanel = source as RibbonRowPanel;
            if (rowPanel == null || rowPanel == this)
                return;
            mResizeStyle = rowPanel.mResizeStyle;
            Items.CopyItemsFrom(rowPanel.Items);
        }
    }
}
