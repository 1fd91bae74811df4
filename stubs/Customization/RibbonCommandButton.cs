// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A ribbon button that runs a macro of its file, referred to by the macro's id.</summary>
    [Serializable]
    public class RibbonCommandButton : RibbonItem
    {
        private RibbonButtonStyle mButtonStyle;
        private string mMacroId;

        protected RibbonCommandButton()
        {
        }

        public RibbonCommandButton(CustomizationElement parent) : base(parent)
        {
        }

        public RibbonButtonStyle ButtonStyle
        {
            get { return mButtonStyle; }
            set { mButtonStyle = value; }
        }

        /// <summary>The text shown for the button; empty when it shows its macro's name.</summary>
        public string DisplayName
        {
            get { return Text; }
        }

        /// <summary>The macro the button runs, looked up by id in the button's file; null if there is none.</summary>
        public MenuMacro MenuMacroReference
        {
            get
            {
                if (string.IsNullOrEmpty(mMacroId))
                    return null;
                return CustomizationSection?.getMenuMacro(mMacroId);
            }
        }

        /// <summary>The id of the macro the button runs.</summary>
        internal string MacroId
        {
            get { return mMacroId; }
        }

        /// <summary>Runs, in the target file, the same command as in the file it was copied from.</summary>
        internal void AdoptMacro(CustomizationSection from, CustomizationSection to)
        {
            mMacroId = MenuContainers.AdoptMacro(mMacroId, from, to);
        }

        /// <summary>
        /// From a macro (MenuMacro or Macro) the button takes only the macro to run; from another
        /// command button its whole state. A macro of another file is first copied into this one.
        /// </summary>
        public override void CopyFrom(CustomizationElement source)
        {
            if (source == this)
                return;
            MenuMacro menuMacro = source as MenuMacro ?? (source as Macro)?.Parent as MenuMacro;
            RibbonCommandButton button = source as RibbonCommandButton;
            if (menuMacro != null)
            {
                mMacroId = AdoptMacro(menuMacro);
                SetIsModified();
                return;
            }
            base.CopyFrom(source);
            if (button != null)
            {
                mButtonStyle = button.mButtonStyle;
                mMacroId = AdoptMacro(button.MenuMacroReference) ?? button.mMacroId;
            }
        }
    }
}
