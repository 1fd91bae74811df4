// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The contextual tabs shown while a host rule holds: the rule's id and an ordered list of tab
    /// ids, each listed once.
    /// </summary>
    [Serializable]
    public class RibbonTabSelector : CustomizationElement
    {
        private string mRule;
        private StringCollection mTabs = new StringCollection();

        public RibbonTabSelector() : base(null)
        {
        }

        /// <summary>The id of the host rule.</summary>
        public string Rule
        {
            get { return mRule; }
            set { mRule = value; }
        }

        /// <summary>The tab ids, in order.</summary>
        public string[] Tabs
        {
            get
            {
                string[] tabs = new string[mTabs.Count];
                mTabs.CopyTo(tabs, 0);
                return tabs;
            }
        }

        public bool Contains(string tabId)
        {
            return mTabs.Contains(tabId);
        }

        /// <summary>Adds the tab id at the end; false if it is listed already.</summary>
        public bool Append(string tabId)
        {
            if (string.IsNullOrEmpty(tabId) || mTabs.Contains(tabId))
                return false;
            mTabs.Add(tabId);
            SetIsModified();
            return true;
        }

        /// <summary>Puts the tab id before another listed id; false if it is listed already or the other is not.</summary>
        public bool Insert(string tabId, string beforeTabId)
        {
            int index = mTabs.IndexOf(beforeTabId);
            if (string.IsNullOrEmpty(tabId) || mTabs.Contains(tabId) || index < 0)
                return false;
            mTabs.Insert(index, tabId);
            SetIsModified();
            return true;
        }

        public void Remove(string tabId)
        {
            if (!mTabs.Contains(tabId))
                return;
            mTabs.Remove(tabId);
            SetIsModified();
        }
    }
}
