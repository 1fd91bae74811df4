// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The content of a customization file. Each kind of element lives in a collection of its own
    /// (declared beside the element kinds), made on first use and kept, so every call returns the
    /// same live collection.
    /// </summary>
    [Serializable]
    public partial class MenuGroup : CustomizationElement
    {
        /// <summary>Parts of the group that can be flagged modified as a whole.</summary>
        public enum ItemsCollection
        {
            LispFiles,
            QuickAccessToolbars,
            RibbonRootItems
        }

        [field: NonSerialized]
        public event EventHandler<MenuGroupNameChangedEventArgs> MenuGroupNameChanged;

        public MenuGroup(CustomizationSection section, string name)
        {
            ElementID = NewElementID();
            base.Name = name;
            CustomizationSection = section;
        }

        /// <summary>Renaming the group raises MenuGroupNameChanged with the old name.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                string oldName = base.Name;
                if (oldName == value)
                    return;
                base.Name = value;
                MenuGroupNameChanged?.Invoke(this, new MenuGroupNameChangedEventArgs(oldName));
            }
        }

        public void SetModifiedItems(ItemsCollection items)
        {
            SetIsModified();
        }
    }

    public class MenuGroupNameChangedEventArgs : EventArgs
    {
        public MenuGroupNameChangedEventArgs(string oldName)
        {
            OldName = oldName;
        }

        public string OldName { get; private set; }
    }
}
