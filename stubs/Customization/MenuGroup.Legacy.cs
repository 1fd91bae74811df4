// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// The menu group's keyboard, double-click, button, legacy menu and LISP file collections.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class MenuGroup
    {
        #region Fields
        private AcceleratorCollection mAccelerators;
        private TemporaryOverrideCollection mTemporaryOverrides;
        private DoubleClickCollection mDoubleClickActions;
        private ButtonGroupCollection mDigitizerButtons;
        private ButtonGroupCollection mMouseButtons;
        private TabletMenuCollection mTabletMenus;
        private ScreenMenuCollection mScreenMenus;
        private ImageMenuCollection mImageMenus;
        private LspFileCollection mLspFiles;
        #endregion

        #region Events
        /// <summary>Raised when an accelerator's or a temporary override's key changes, or one is added or removed.</summary>
        [field: NonSerialized]
        public event EventHandler<ShortcutKeyChangedEventArgs> ShortcutKeyChanged;

        /// <summary>Raised when a double-click action's DXF name changes.</summary>
        [field: NonSerialized]
        public event EventHandler<DoubleClickDxfNameChangedEventArgs> DoubleClickDxfNameChanged;
        #endregion

        #region Collections
        public AcceleratorCollection Accelerators
        {
            get { return mAccelerators ?? (mAccelerators = new AcceleratorCollection(this)); }
        }

        public TemporaryOverrideCollection TemporaryOverrides
        {
            get { return mTemporaryOverrides ?? (mTemporaryOverrides = new TemporaryOverrideCollection(this)); }
        }

        public DoubleClickCollection DoubleClickActions
        {
            get { return mDoubleClickActions ?? (mDoubleClickActions = new DoubleClickCollection(this)); }
        }

        public ButtonGroupCollection DigitizerButtons
        {
            get { return mDigitizerButtons ?? (mDigitizerButtons = new ButtonGroupCollection(this)); }
        }

        public ButtonGroupCollection MouseButtons
        {
            get { return mMouseButtons ?? (mMouseButtons = new ButtonGroupCollection(this)); }
        }

        public TabletMenuCollection TabletMenus
        {
            get { return mTabletMenus ?? (mTabletMenus = new TabletMenuCollection(this)); }
        }

        public ScreenMenuCollection ScreenMenus
        {
            get { return mScreenMenus ?? (mScreenMenus = new ScreenMenuCollection(this)); }
        }

        public ImageMenuCollection ImageMenus
        {
            get { return mImageMenus ?? (mImageMenus = new ImageMenuCollection(this)); }
        }

        public LspFileCollection LspFiles
        {
            get { return mLspFiles ?? (mLspFiles = new LspFileCollection(this)); }
        }
        #endregion

        #region Change notices
        internal void OnShortcutKeyChanged(IShortcutKey shortcutKey, ShortcutKeyChangeAction action)
        {
            if (shortcutKey != null && !CustomizationSection.IsParsing)
                ShortcutKeyChanged?.Invoke(this, new ShortcutKeyChangedEventArgs(shortcutKey, action));
        }

        internal void OnDoubleClickDxfNameChanged(string oldValue, string value)
        {
            if (!CustomizationSection.IsParsing)
                DoubleClickDxfNameChanged?.Invoke(this, new DoubleClickDxfNameChangedEventArgs(oldValue, value));
        }
        #endregion
    }
}
