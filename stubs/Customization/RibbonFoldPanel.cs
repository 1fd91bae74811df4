// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A panel inside a ribbon row whose buttons fold between a minimum and a maximum size.
    /// </summary>
    [Serializable]
    public class RibbonFoldPanel : RibbonItem
    {
        private RibbonItemCollection mItems;
        private RibbonFoldPanelItemSize mMinimumSize = RibbonFoldPanelItemSize.Small;
        private RibbonFoldPanelItemSize mMaximumSize = RibbonFoldPanelItemSize.Large;
        private RibbonFoldPanelItemSize mDefaultSize = RibbonFoldPanelItemSize.Large;
        private RibbonFoldPanelResizeStyle mResizeStyle;

        protected RibbonFoldPanel()
        {
        }

        public RibbonFoldPanel(RibbonRow parent) : base(parent)
        {
        }

        public RibbonItemCollection Items
        {
            get { return mItems ?? (mItems = new RibbonItemCollection(this)); }
        }

        public RibbonFoldPanelItemSize MinimumSize
        {
            get { return mMinimumSize; }
            set { mMinimumSize = value; }
        }

        public RibbonFoldPanelItemSize MaximumSize
        {
            get { return mMaximumSize; }
            set { mMaximumSize = value; }
        }

        public RibbonFoldPanelItemSize DefaultSize
        {
            get { return mDefaultSize; }
            set { mDefaultSize = value; }
        }

        public RibbonFoldPanelResizeStyle ResizeStyle
        {
            get { return mResizeStyle; }
            set { mResizeStyle = value; }
        }

        /// <summary>The maximum size must not be smaller than the minimum or the default size.</summary>
        public static bool ValidateMinMaxDefaultSize(RibbonFoldPanelItemSize min, RibbonFoldPanelItemSize max, RibbonFoldPanelItemSize def)
        {
            return max >= min && max >= def;
        }

        /// <summary>From another fold panel also takes its sizes, resize style and copies of its items.</summary>
        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonFoldPanel foldPanel = source as RibbonFoldPanel;
            if (foldPanel == null || foldPanel == this)
                return;
            mMinimumSize = foldPanel.mMinimumSize;
            mMaximumSize = foldPanel.mMaximumSize;
            mDefaultSize = foldPanel.mDefaultSize;
            mResizeStyle = foldPanel.mResizeStyle;
            Items.CopyItemsFrom(foldPanel.Items);
        }
    }
}
