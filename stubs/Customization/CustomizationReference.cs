// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An element that runs a macro of its file, named by the macro's id.</summary>
    [Serializable]
    public class CustomizationReference : CustomizationElement
    {
        private string mMacroID;

        public CustomizationReference(CustomizationElement parent) : base(parent)
        {
        }

        /// <summary>The ElementID of the macro.</summary>
        public string MacroID
        {
            get { return mMacroID; }
            set
            {
                if (mMacroID == value)
                    return;
                mMacroID = value;
                SetIsModified();
            }
        }

        /// <summary>The macro, looked up by MacroID in this element's file; null if there is none.</summary>
        public MenuMacro MenuMacroReference
        {
            get { return string.IsNullOrEmpty(mMacroID) ? null : CustomizationSection?.getMenuMacro(mMacroID); }
        }
    }
}
