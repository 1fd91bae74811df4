// Stand-in for the ZaldeLix CAD program's API (its main frame); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Windows
{
    /// <summary>The program's main frame window; modal windows are owned by its handle.</summary>
    public class MainFrameWindow
    {
        private IntPtr mHandle;

        /// <summary>The window handle; zero while the program shows no main window.</summary>
        public IntPtr Handle
        {
            get { return mHandle; }
            set { mHandle = value; }
        }
    }
}
