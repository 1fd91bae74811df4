// Stand-in for the ZaldeLix CAD program's API (its application services); not part of the editor.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using EvnoTec.ZaldeLix.Windows;

namespace EvnoTec.ZaldeLix.ApplicationServices.Core
{
    /// <summary>
    /// The running program: its main window, its system variables, its user settings, and the
    /// showing of modal windows above the main window.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The system variables by name (names compared without case). The program's defaults:
        /// the quick-properties default dialog is shown (_ZW_SHOWQPDEFAULTDLG 1). WSCURRENT (the
        /// current workspace's name), MENUNAME (the path of the main customization file) and
        /// SUPPORTPATH (';'-separated folders) are set by whoever runs the program.
        /// </summary>
        private static readonly Dictionary<string, object> mSystemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "_ZW_SHOWQPDEFAULTDLG", 1 }
        };
        private static readonly MainFrameWindow mMainWindow = new MainFrameWindow();
        private static readonly UserConfigurationManager mUserConfigurationManager = new UserConfigurationManager();

        public static MainFrameWindow MainWindow
        {
            get { return mMainWindow; }
        }

        public static UserConfigurationManager UserConfigurationManager
        {
            get { return mUserConfigurationManager; }
        }

        /// <summary>The variable's value, or null for a variable that was never set.</summary>
        public static object GetSystemVariable(string name)
        {
            object value;
            return name != null && mSystemVariables.TryGetValue(name, out value) ? value : null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            mSystemVariables[name] = value;
        }

        /// <summary>
        /// Shows the window modally, owned by the given window handle when there is one, and
        /// returns its dialog result. The size and position are not remembered here.
        /// </summary>
        public static bool? ShowModalWindow(IntPtr owner, Window window, bool persistSizeAndPosition = true)
        {
            if (owner != IntPtr.Zero)
                new WindowInteropHelper(window).Owner = owner;
            return window.ShowDialog();
        }
    }
}
