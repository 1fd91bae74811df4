// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Tells which element's properties changed.</summary>
    public class PropertyUpdatedEventArgs : EventArgs
    {
        private readonly CustomizationElement mPropertyUpdated;

        public PropertyUpdatedEventArgs(CustomizationElement element)
        {
            mPropertyUpdated = element;
        }

        /// <summary>The element whose properties changed.</summary>
        public CustomizationElement PropertyUpdated
        {
            get { return mPropertyUpdated; }
        }
    }
}
