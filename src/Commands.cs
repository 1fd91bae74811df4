using System.Windows.Forms;
using System.Windows;
using System.Globalization;

using EvnoTec.ZaldeLix.Windows.Data;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Implements the CUI commands
    /// </summary>
    public class Commands
    {
        #region Fields/Properties

        /// <summary>
        /// Singleton instance of this class
        /// </summary>
        public static Commands Instance { get; private set; }
        #endregion

        #region Constructor
        public Commands()
        {

        }
        #endregion

        #region ZALDELIX CUI Command Code
        /// <summary>
        /// Gets a value indicating whether the main CUI Editor command is running
        /// </summary>
        internal static bool IsInCUICommand { get; set; } = false;

        /// <summary>
        /// Implements the main CUI command.
        /// </summary>
        public static void CUICommand(CUIMode mode = CUIMode.MainCUI)
        {

            // This flag is set before the editor opens and is never reset here.
            IsInCUICommand = true;
            MainWindow.CUICommand(mode);
 
        }

        /// <summary>
        /// Opens the editor on the quick properties with the class of the object the user selected,
        /// adding the class when the list lacks it. A solid's subtype comes as AcDb3dSolid followed
        /// by the subtype's GUID.
        /// </summary>
        public static void CustomizeQuickProperties(string className)
        {
            QuickPropertyUtil.GetSelectedObjectInfo(className);
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// This method ensures that an instance of this created.
        /// </summary>
        public static void CreateInstance()
        {
            Instance = new Commands();
            // The hook is attached on every call, so calling this method more than once makes each
            // command open its dialog several times.
            RibbonUpdataEngine.Instance().NetCommandStartEvent += new EvnoTec.ZaldeLix.ApplicationServices.CommandEventHandler(NetCommandStart);

        }

        public static void NetCommandStart(object sender, EvnoTec.ZaldeLix.ApplicationServices.CommandEventArgs e)
        {
            if (null == e || string.IsNullOrEmpty(e.GlobalCommandName)) { return; }


            // Command names are compared case-insensitively with the invariant culture; names that
            // do not match are ignored.
            if (string.Compare(e.GlobalCommandName, "CUI", true, CultureInfo.InvariantCulture) == 0)
            {
                CUICommand(CUIMode.MainCUI);
            }
            else if (string.Compare(e.GlobalCommandName, "SHORTCUTS", true, CultureInfo.InvariantCulture) == 0)
            {
                CUICommand(CUIMode.Shortcuts);
            }
            else if (string.Compare(e.GlobalCommandName, "TOOLBARS", true, CultureInfo.InvariantCulture) == 0)
            {
                CUICommand(CUIMode.Toolbars);
            }
            else if (string.Compare(e.GlobalCommandName, "WSSETTINGS", true, CultureInfo.InvariantCulture) == 0)
            {
                WSSettingsWindow.WSSettingsCommand();
            }
            else if (string.Compare(e.GlobalCommandName, "WSSAVE", true, CultureInfo.InvariantCulture) == 0)
            {
                WSSaveWindow.WSSaveCommand();
            }
        }
        #endregion

    }
}
