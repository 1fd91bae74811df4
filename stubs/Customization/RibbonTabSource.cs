// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A ribbon tab of a file's ribbon; its items are references to panels.</summary>
    [Serializable]
    public class RibbonTabSource : RibbonItem
    {
        private RibbonItemCollection mItems;

        protected RibbonTabSource()
        {
        }

        /// <summary>A new tab with a new unique id; the caller adds it to RibbonTabSources.</summary>
        public RibbonTabSource(RibbonRoot parent) : base(parent)
        {
        }

        public RibbonItemCollection Items
        {
            get { return mItems ?? (mItems = new RibbonItemCollection(this)); }
        }

        /// <summary>The menu group of the tab's file.</summary>
        public MenuGroup MenuGroup
        {
            get { return CustomizationSection?.MenuGroup; }
        }

        /// <summary>The tab's first reference to the panel with this id, or null.</summary>
        public RibbonPanelSourceReference Find(string panelId)
        {
            foreach (object item in Items)
            {
                RibbonPanelSourceReference reference = item as RibbonPanelSourceReference;
                if (reference != null && reference.PanelId == panelId)
                    return reference;
            }
            return null;
        }

        /// <summary>From another tab also takes copies of its panel references.</summary>
        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonTabSource tab = source as RibbonTabSource;
            if (tab != null && tab != this)
                Items.CopyItemsFrom(tab.Items);
        }
    }
}
