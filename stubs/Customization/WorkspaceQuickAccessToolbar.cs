// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The quick access toolbar a workspace shows, named by menu group and toolbar id.</summary>
    [Serializable]
    public class WorkspaceQuickAccessToolbar : CustomizationElement
    {
        private string mMenuGroup;
        private string mToolbarId;

        public WorkspaceQuickAccessToolbar(Workspace parent) : base(parent)
        {
        }

        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { mMenuGroup = value; }
        }

        public string ToolbarId
        {
            get { return mToolbarId; }
            set { mToolbarId = value; }
        }
    }
}
