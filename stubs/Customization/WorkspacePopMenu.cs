// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A workspace's entry for a pop menu, which it names by menu group and menu id; Display is 1
    /// when the workspace shows the menu and 0 when it hides it.
    /// </summary>
    [Serializable]
    public class WorkspacePopMenu : CustomizationElement
    {
        private string mMenuGroup;
        private string mPopMenuID;
        private int mDisplay = ShowHideMode.Show;

        public WorkspacePopMenu(Workspace parent) : base(parent)
        {
        }

        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { mMenuGroup = value; }
        }

        public string PopMenuID
        {
            get { return mPopMenuID; }
            set { mPopMenuID = value; }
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
