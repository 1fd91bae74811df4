// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.ComponentModel;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// An entry of an object type's property list: a category or a property. Its state is 1 when
    /// the entry is shown in the quick-properties panel or rollover tooltip, 0 when not.
    /// </summary>
    [Serializable]
    public class ObjectPropertyBase : CustomizationElement, INotifyPropertyChanged
    {
        private int mState;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the name before the parent, so that building a property list does not flag the
        /// file modified.
        /// </summary>
        protected ObjectPropertyBase(CustomizationElement parent, string name)
        {
            Name = name;
            Parent = parent;
            ElementID = NewElementID();
        }

        /// <summary>
        /// 1 when the entry is set, 0 when not. A change outside parsing flags the file modified.
        /// </summary>
        public virtual int state
        {
            get { return mState; }
            set
            {
                if (mState == value)
                    return;
                mState = value;
                if (!CustomizationSection.IsParsing)
                    SetIsModified();
                OnStateChanged();
            }
        }

        /// <summary>Tells the bound views that this entry's state, and so its category's, changed.</summary>
        protected void OnStateChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("state"));
            (Parent as ObjectPropertyBase)?.OnStateChanged();
        }
    }
}
