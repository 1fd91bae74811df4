// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon panel of a file's ribbon: its rows and slide-out break, its aliases and the
    /// command slot of its dialog box launcher. Tabs refer to it by its element id.
    /// </summary>
    [Serializable]
    public class RibbonPanelSource : RibbonItem
    {
        private RibbonItemCollection mItems;
        private StringCollection mAliases = new StringCollection();
        private RibbonDialogBoxLauncher mDialogBoxLauncher;

        protected RibbonPanelSource()
        {
        }

        /// <summary>A new panel with a new unique id; the caller adds it to RibbonPanelSources.</summary>
        public RibbonPanelSource(RibbonRoot parent) : base(parent)
        {
        }

        public RibbonItemCollection Items
        {
            get { return mItems ?? (mItems = new RibbonItemCollection(this)); }
        }

        public StringCollection Aliases
        {
            get { return mAliases ?? (mAliases = new StringCollection()); }
        }

        /// <summary>The launcher's command slot; every panel has one.</summary>
        public RibbonDialogBoxLauncher DialogBoxLauncher
        {
            get { return mDialogBoxLauncher ?? (mDialogBoxLauncher = new RibbonDialogBoxLauncher(this)); }
        }

        /// <summary>
        /// From another panel also takes its launcher's command and copies of its rows and breaks;
        /// the aliases, which name this panel alone, are kept.
        /// </summary>
        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonPanelSource panel = source as RibbonPanelSource;
            if (panel == null || panel == this)
                return;
            DialogBoxLauncher.CopyFrom(panel.DialogBoxLauncher);
            Items.CopyItemsFrom(panel.Items);
        }
    }
}
