/*
 * Represents one row of the workspace list, either a named workspace or a separator, plus the
 * Display flag bound to its check box. IsNotCurrentWS compares the name with
 * WSSettingsWindow.CurrentWSName, and IsFirstItem and IsLastItem ask the owning WSList, so these
 * answers depend on state outside the item.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace EvnoTec.ZaldeLix.Customization
{
    class WSListItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so the separator label is looked up once and shared by every separator row.
        /// </summary>
        private static string mSeparatorDisplayName = LocalResources.GetString("ID_CUI3420");
        private string mDisplayName;
        internal WSList WSList { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Display { get; set; }
        public bool IsSeparator { get; }

        public string DisplayName
        {
            get
            {
                if (IsSeparator)
                {
                    return mSeparatorDisplayName; //(分隔条)
                }
                return mDisplayName;
            }
        }

        /// <summary>
        /// Bound to the check box's IsEnabled, so only the row whose name equals the current
        /// workspace is locked (case-insensitive, invariant culture); separators are never locked.
        /// </summary>
        public bool IsNotCurrentWS
        {
            get
            {
                if (IsSeparator)
                {
                    return true;
                }
                if (string.Compare(DisplayName, WSSettingsWindow.CurrentWSName, true, CultureInfo.InvariantCulture) == 0)
                {
                    return false; //说明是当前工作空间
                }
                return true;
            }
        }

        /// <summary>
        /// 是否是第一个元素
        /// </summary>
        public bool IsFirstItem => true == WSList?.Contains(this) && 0 == WSList.IndexOf(this);

        /// <summary>
        /// 是否是最后一个元素
        /// </summary>
        public bool IsLastItem => true == WSList?.Contains(this) && (WSList.Count - 1) == WSList.IndexOf(this);
        
        /// <summary>
        /// For separators the given name is ignored, so null may be passed, as
        /// WSListView.insertSeparator does.
        /// </summary>
        public WSListItem(string displayName, bool display, bool isSeparator)
        {
            IsSeparator = isSeparator;
            if (isSeparator)
            {
                mDisplayName = "";//(分隔条)
            }
            else
            {
                mDisplayName = displayName;
            }
            Display = display;
        }
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
