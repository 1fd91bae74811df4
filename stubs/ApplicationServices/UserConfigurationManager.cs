// Stand-in for the ZaldeLix CAD program's API (its application services); not part of the editor.
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.ApplicationServices
{
    /// <summary>
    /// The user's settings: one profile of sections that keep, for the rest of the process, what
    /// is written to them.
    /// </summary>
    public class UserConfigurationManager
    {
        private readonly ConfigurationSection mProfile = new ConfigurationSection();

        internal UserConfigurationManager()
        {
        }

        /// <summary>The current profile's root section; the same section on every call.</summary>
        public IConfigurationSection OpenCurrentProfile()
        {
            return mProfile;
        }

        /// <summary>The settings section of a dialog, one for each kind of owner.</summary>
        public IConfigurationSection OpenDialogSection(object owner)
        {
            return mProfile.OpenSubsection("Dialogs").OpenSubsection(owner == null ? string.Empty : owner.GetType().FullName);
        }
    }
}
