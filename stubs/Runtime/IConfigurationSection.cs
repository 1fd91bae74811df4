// Stand-in for the ZaldeLix CAD program's API (its runtime); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>A section of the user's settings: named properties and subsections.</summary>
    public interface IConfigurationSection : IDisposable
    {
        /// <summary>Whether the section holds a property of that name.</summary>
        bool Contains(string name);

        IConfigurationSection OpenSubsection(string name);

        /// <summary>The property's value, or the default when the section does not hold it.</summary>
        object ReadProperty(string name, object defaultValue);

        void WriteProperty(string name, object value);
    }
}
