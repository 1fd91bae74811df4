// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
using EvnoTec.ZaldeLix.Windows.Data;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The strings of the customization library's own resource library, ZwCuixDatabaseRes
    /// (property names "PROP_Name_&lt;member&gt;" and the like).
    /// </summary>
    public static class LocalDbCuiResources
    {
        private static IResource sLibrary;
        private static bool sLoaded;

        /// <summary>The string for the id, or null where the library or the string does not exist.</summary>
        public static string GetString(string id)
        {
            if (!sLoaded)
            {
                sLibrary = ZwResourceCenter.Instance.CreateResourceLibrary("ZwCuixDatabaseRes.dll", true, "ZwCuixDatabaseRes");
                sLoaded = true;
            }
            return sLibrary?.getResourceString(id);
        }
    }
}
