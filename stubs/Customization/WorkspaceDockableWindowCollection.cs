// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The dockable windows of a workspace: the program's windows, with the settings the file keeps for them.</summary>
    [Serializable]
    public class WorkspaceDockableWindowCollection : CustomizationCollection
    {
        /// <summary>The program's dockable windows: name, then command.</summary>
        private static readonly string[,] sWindows =
        {
            { "Ribbon", "RIBBON" },
            { "Command Line", "COMMANDLINE" },
            { "Properties", "PROPERTIES" },
            { "QuickCalc", "QuickCalc" },
            { "Tool Palettes", "TOOLPALETTES" },
            { "Layer Properties Manager", "LAYER" },
            { "External References", "XREFPANEL" },
            { "Sheet Set Manager", "SHEETSETPANEL" },
            { "Parameters Manager", "PARAMETERSPANEL" },
            { "Find", "FINDPANEL" },
            { "Toolbox", "TOOLBOX" }
        };

        public WorkspaceDockableWindowCollection(Workspace owner) : base(owner)
        {
        }

        /// <summary>
        /// Fills an empty collection with the program's dockable windows. Reading the settings is
        /// no edit, so the workspace is not flagged modified.
        /// </summary>
        public void PopulateFromRegistry()
        {
            if (Count > 0)
                return;
            for (int i = 0; i < sWindows.GetLength(0); i++)
            {
                WorkspaceDockableWindow window = new WorkspaceDockableWindow(sWindows[i, 0], sWindows[i, 1]);
                window.Parent = OwnerElement;
                InnerList.Add(window);
            }
        }
    }
}
