// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The host's workspace list: WorkspaceConfig entries in the order they are shown.</summary>
    [Serializable]
    public class WorkspaceConfigurationSet
    {
        private ArrayList mWorkspaceConfigs = new ArrayList();

        public ArrayList WorkspaceConfigs
        {
            get { return mWorkspaceConfigs; }
        }

        /// <summary>The entry with the name, ignoring case, or null.</summary>
        internal WorkspaceConfig Find(string name)
        {
            foreach (object item in mWorkspaceConfigs)
            {
                WorkspaceConfig config = item as WorkspaceConfig;
                if (config != null && string.Equals(config.Name, name, StringComparison.OrdinalIgnoreCase))
                    return config;
            }
            return null;
        }
    }
}
