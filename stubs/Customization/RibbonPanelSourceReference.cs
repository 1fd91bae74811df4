// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A tab's reference to a ribbon panel, by the panel's element id.</summary>
    [Serializable]
    public class RibbonPanelSourceReference : RibbonItem
    {
        private string mPanelId;

        protected RibbonPanelSourceReference()
        {
        }

        public RibbonPanelSourceReference(RibbonTabSource parent) : base(parent)
        {
        }

        public string PanelId
        {
            get { return mPanelId; }
            set { mPanelId = value; }
        }

        /// <summary>The menu group of the reference's file.</summary>
        public MenuGroup MenuGroup
        {
            get { return CustomizationSection?.MenuGroup; }
        }

        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonPanelSourceReference reference = source as RibbonPanelSourceReference;
            if (reference != null && reference != this)
                mPanelId = reference.mPanelId;
        }
    }
}
