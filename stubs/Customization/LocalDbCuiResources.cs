// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
using System.Text.RegularExpressions;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The strings of the customization library's own resources. The stand-in has only the
    /// property names, "PROP_Name_&lt;member&gt;", which are the member names in words
    /// ("PROP_Name_MinimumSize" gives "Minimum Size").
    /// </summary>
    public static class LocalDbCuiResources
    {
        private const string PropertyNamePrefix = "PROP_Name_";

        /// <summary>The string for the id, or null where there is none.</summary>
        public static string GetString(string id)
        {
            if (id == null || !id.StartsWith(PropertyNamePrefix))
                return null;
            return Regex.Replace(id.Substring(PropertyNamePrefix.Length), "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}
