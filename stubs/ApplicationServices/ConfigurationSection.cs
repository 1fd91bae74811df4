// Stand-in for the ZaldeLix CAD program's API (its application services); not part of the editor.
using System;
using System.Collections.Generic;
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.ApplicationServices
{
    /// <summary>
    /// A settings section held in memory: named properties and named subsections, names compared
    /// without case. Opening a subsection that is not there makes an empty one.
    /// </summary>
    internal class ConfigurationSection : IConfigurationSection
    {
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ConfigurationSection> mSubsections = new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);

        public bool Contains(string name)
        {
            return name != null && mProperties.ContainsKey(name);
        }

        public IConfigurationSection OpenSubsection(string name)
        {
            ConfigurationSection section;
            if (!mSubsections.TryGetValue(name, out section))
            {
                section = new ConfigurationSection();
                mSubsections.Add(name, section);
            }
            return section;
        }

        public object ReadProperty(string name, object defaultValue)
        {
            object value;
            return name != null && mProperties.TryGetValue(name, out value) ? value : defaultValue;
        }

        public void WriteProperty(string name, object value)
        {
            mProperties[name] = value;
        }

        /// <summary>Closing a section keeps its content.</summary>
        public void Dispose()
        {
        }
    }
}
