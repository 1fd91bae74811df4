// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A dockable window of the program as a workspace lists it: its name and the command that opens it.</summary>
    [Serializable]
    public class WorkspaceDockableWindow : CustomizationElement
    {
        private string mCommandName;

        public WorkspaceDockableWindow(string name, string commandName) : base(null)
        {
            base.Name = name;
            mCommandName = commandName;
        }

        public string CommandName
        {
            get { return mCommandName; }
            set { mCommandName = value; }
        }
    }
}
