// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A row of a ribbon panel, sub-panel or split button, holding ribbon items.</summary>
    [Serializable]
    public class RibbonRow : RibbonItem
    {
        private RibbonItemCollection mItems;

        protected RibbonRow()
        {
        }

        public RibbonRow(RibbonItem parent) : base(parent)
        {
        }

        public RibbonItemCollection Items
        {
            get { return mItems ?? (mItems = new RibbonItemCollection(this)); }
        }

        /// <summary>From another row also takes copies of its items.</summary>
        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonRow row = source as RibbonRow;
            if (row != null && row != this)
                Items.CopyItemsFrom(row.Items);
        }
    }
}
