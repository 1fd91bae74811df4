// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Raised by MenuGroup.DoubleClickDxfNameChanged: the old and the new DXF name ("" for none).</summary>
    public class DoubleClickDxfNameChangedEventArgs : EventArgs
    {
        public DoubleClickDxfNameChangedEventArgs(string oldValue, string value)
        {
            OldValue = oldValue ?? "";
            Value = value ?? "";
        }

        public string OldValue { get; private set; }

        public string Value { get; private set; }
    }
}
