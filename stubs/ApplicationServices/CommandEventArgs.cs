// Stand-in for the ZaldeLix CAD program's API (its application services); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.ApplicationServices
{
    /// <summary>Tells the handlers of a command event which command was typed.</summary>
    public class CommandEventArgs : EventArgs
    {
        private readonly string mGlobalCommandName;

        public CommandEventArgs(string globalCommandName)
        {
            mGlobalCommandName = globalCommandName;
        }

        /// <summary>The command's name as typed, e.g. "CUI".</summary>
        public string GlobalCommandName
        {
            get { return mGlobalCommandName; }
        }
    }
}
