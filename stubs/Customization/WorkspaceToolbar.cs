// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A workspace's entry for a toolbar, which it names by menu group and toolbar id; Display is
    /// 1 when the workspace shows the toolbar and 0 when it hides it.
    /// </summary>
    [Serializable]
    public class WorkspaceToolbar : CustomizationElement
    {
        private string mMenuGroup;
        private string mToolbarId;
        private int mDisplay = ShowHideMode.Show;

        public WorkspaceToolbar(Workspace parent) : base(parent)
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

        public int Display
        {
            get { return mDisplay; }
            set
            {
                if (mDisplay == value)
                    return;
                mDisplay = value;
                SetIsModified();
            }
        }
    }
}
