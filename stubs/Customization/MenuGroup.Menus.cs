// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// The menu group's commands, menus, toolbars, tool panels and dashboard panels.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class MenuGroup
    {
        #region Fields
        private MacroGroupCollection mMacroGroups;
        private PopMenuCollection mPopMenus;
        private ToolbarCollection mToolbars;
        private ToolPanelCollection mToolPanels;
        private PanelSet mDashboardPanelSet;
        #endregion

        #region Events
        /// <summary>Raised when a command of the group is renamed.</summary>
        [field: NonSerialized]
        public event MacroNameChangedEventHandler MacroNameChanged;
        #endregion

        #region Collections
        public MacroGroupCollection MacroGroups
        {
            get { return mMacroGroups ?? (mMacroGroups = new MacroGroupCollection(this)); }
        }

        public PopMenuCollection PopMenus
        {
            get { return mPopMenus ?? (mPopMenus = new PopMenuCollection(this)); }
        }

        public ToolbarCollection Toolbars
        {
            get { return mToolbars ?? (mToolbars = new ToolbarCollection(this)); }
        }

        public ToolPanelCollection ToolPanels
        {
            get { return mToolPanels ?? (mToolPanels = new ToolPanelCollection(this)); }
        }

        public PanelSet DashboardPanelSet
        {
            get { return mDashboardPanelSet ?? (mDashboardPanelSet = new PanelSet(this)); }
        }
        #endregion

        #region Change notices
        internal void OnMacroNameChanged(Macro macro)
        {
            if (!CustomizationSection.IsParsing)
                MacroNameChanged?.Invoke(this, new MacroNameChangedEventArgs(macro));
        }
        #endregion
    }
}
