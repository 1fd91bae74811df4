// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One entry of the host's workspace list: a workspace name or a separator
    /// ("--SEPARATOR n--"), and whether it is shown.
    /// </summary>
    [Serializable]
    public class WorkspaceConfig
    {
        private string mName;
        private bool mDisplay;

        public WorkspaceConfig(string name, bool display)
        {
            mName = name;
            mDisplay = display;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public bool Display
        {
            get { return mDisplay; }
            set { mDisplay = value; }
        }
    }
}
