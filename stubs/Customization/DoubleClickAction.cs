// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The action for double-clicking objects of one DXF type; it holds at most one command.
    /// </summary>
    [Serializable]
    public class DoubleClickAction : CustomizationElement
    {
        private string mDxfName;
        private DoubleClickCmd mDoubleClickCmd;

        /// <summary>Makes an action with a free name ("DoubleClickAction1"...) and adds it to the group's double-click actions.</summary>
        public DoubleClickAction(MenuGroup menuGroup) : base(menuGroup)
        {
            base.Name = MenuContainers.FreeName("DoubleClickAction", menuGroup.DoubleClickActions.IsNameFree);
            menuGroup.DoubleClickActions.Add(this);
        }

        /// <summary>The DXF name of the object type; a change raises MenuGroup.DoubleClickDxfNameChanged.</summary>
        public string DxfName
        {
            get { return mDxfName; }
            set
            {
                string oldValue = mDxfName;
                if (oldValue == value)
                    return;
                mDxfName = value;
                SetIsModified();
                (Parent as MenuGroup)?.OnDoubleClickDxfNameChanged(oldValue, value);
            }
        }

        /// <summary>The command of the action, or null.</summary>
        public DoubleClickCmd DoubleClickCmd
        {
            get { return mDoubleClickCmd; }
            set
            {
                mDoubleClickCmd = value;
                if (value != null)
                    value.Parent = this;
                SetIsModified();
            }
        }
    }
}
