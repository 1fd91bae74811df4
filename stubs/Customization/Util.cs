// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
using System;
using System.Collections;
using System.Globalization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The customization library's small helpers, and its notice that an element's properties changed.</summary>
    public static class Util
    {
        /// <summary>Raised when an element's properties changed so that a property view should show them anew.</summary>
        public static event EventHandler<PropertyUpdatedEventArgs> PropertyUpdated;

        /// <summary>Whether the strings are equal ignoring case (two nulls are equal).</summary>
        public static bool IsEqualNoCase(string first, string second)
        {
            return string.Compare(first, second, true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>The text on one line: each line break becomes a space.</summary>
        public static string ReplaceNewLineWithSpace(string text)
        {
            return text?.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        /// <summary>Compares keys ignoring the case of strings; other keys by Equals.</summary>
        public class CaseInsensitiveComparer : IEqualityComparer
        {
            public new bool Equals(object x, object y)
            {
                if (x is string && y is string)
                    return string.Equals((string)x, (string)y, StringComparison.OrdinalIgnoreCase);
                return object.Equals(x, y);
            }

            public int GetHashCode(object obj)
            {
                string text = obj as string;
                return text != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(text) : obj.GetHashCode();
            }
        }
    }
}
