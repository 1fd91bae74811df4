// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A host ribbon button, referred to by its control id.</summary>
    [Serializable]
    public class RibbonButton : RibbonControlBase
    {
        private RibbonButtonStyle mButtonStyle;

        protected RibbonButton()
        {
        }

        public RibbonButton(CustomizationElement parent) : base(parent)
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
            RibbonButton item = source as RibbonButton;
            if (item != null && item != this)
                mButtonStyle = item.mButtonStyle;
        }
    }
}
