// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A drop-down control on a toolbar, such as the layer list.</summary>
    [Serializable]
    public class ToolbarControl : ToolbarItemBase
    {
        private ControlType mControlType;

        /// <summary>Inserts a control of the kind at the index of the toolbar's items; -1 appends.</summary>
        public ToolbarControl(ControlType controlType, CustomizationElement parent, int index) : base(parent)
        {
            mControlType = controlType;
            InsertInto(parent, index);
        }

        /// <summary>Inserts a copy of the control at the index of the toolbar's items; -1 appends.</summary>
        public ToolbarControl(ToolbarControl source, CustomizationElement parent, int index) : base(parent)
        {
            if (source != null)
            {
                base.Name = source.Name;
                mControlType = source.mControlType;
            }
            InsertInto(parent, index);
        }

        public ControlType ControlType
        {
            get { return mControlType; }
            set
            {
                mControlType = value;
                SetIsModified();
            }
        }
    }
}
