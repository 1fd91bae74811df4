// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A host ribbon toggle button, referred to by its control id.</summary>
    [Serializable]
    public class RibbonToggleButton : RibbonControlBase
    {
        private RibbonButtonStyle mButtonStyle;

        protected RibbonToggleButton()
        {
        }

        public RibbonToggleButton(CustomizationElement parent) : base(parent)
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
            RibbonToggleButton item = source as RibbonToggleButton;
            if (item != null && item != this)
                mButtonStyle = item.mButtonStyle;
        }
    }
}
