// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A host data-bound drop-down of the ribbon, referred to by its control id.</summary>
    [Serializable]
    public class RibbonDataBoundDropDown : RibbonControlBase
    {
        private RibbonButtonStyle mButtonStyle;

        protected RibbonDataBoundDropDown()
        {
        }

        public RibbonDataBoundDropDown(CustomizationElement parent) : base(parent)
        {
        }

        public RibbonButtonStyle ButtonStyle
        {
            get { return mButtonStyle; }
            set { mButtonStyle = value; }
        }

        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonDataBoundDropDown item = source as RibbonDataBoundDropDown;
            if (item != null && item != this)
                mButtonStyle = item.mButtonStyle;
        }
    }
}
