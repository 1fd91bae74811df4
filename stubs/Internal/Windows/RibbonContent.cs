// Stand-in for the ZaldeLix CAD program's API (its live ribbon); not part of the editor.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Internal.Windows
{
    /// <summary>
    /// The program's live ribbon: the controls it provides by id (a table the stand-in keeps,
    /// filled through AddRibbonControl), the controls of its quick access toolbar while no
    /// drawing is open, and its contextual tab rules.
    /// </summary>
    public static class RibbonContent
    {
        private static readonly Dictionary<string, EvnoTec.Windows.RibbonItem> sRibbonControls = new Dictionary<string, EvnoTec.Windows.RibbonItem>();
        private static readonly List<EvnoTec.Windows.RibbonItem> sNonZeroDocQAT = new List<EvnoTec.Windows.RibbonItem>
        {
            QATButton("ID_QTNew", "New"),
            QATButton("ID_QTOpen", "Open"),
            QATButton("ID_QTSave", "Save"),
            QATButton("ID_QTUndo", "Undo"),
            QATButton("ID_QTRedo", "Redo"),
            QATButton("ID_QTPrint", "Print")
        };
        private static readonly Ribbon.ContextualTabEvaluator sContextualTabEvaluator = new Ribbon.ContextualTabEvaluator();

        public static Ribbon.ContextualTabEvaluator ContextualTabEvaluator
        {
            get { return sContextualTabEvaluator; }
        }

        /// <summary>The quick access toolbar's controls while no drawing is open.</summary>
        public static IEnumerable<EvnoTec.Windows.RibbonItem> NonZeroDocQAT
        {
            get { return sNonZeroDocQAT; }
        }

        /// <summary>Makes a control known to the ribbon under its Id.</summary>
        public static void AddRibbonControl(EvnoTec.Windows.RibbonItem control)
        {
            sRibbonControls[control.Id] = control;
        }

        /// <summary>The ribbon's control with the id, or null.</summary>
        public static EvnoTec.Windows.RibbonItem GetRibbonControl(string id, bool searchAll)
        {
            EvnoTec.Windows.RibbonItem control;
            return id != null && sRibbonControls.TryGetValue(id, out control) ? control : null;
        }

        /// <summary>The quick access toolbar's control with the id, or null.</summary>
        public static EvnoTec.Windows.RibbonItem GetNonZeroDocQATControl(string id)
        {
            return sNonZeroDocQAT.Find(control => control.Id == id);
        }

        /// <summary>The quick access toolbar's id for a customization id; the stand-in's ids are the same.</summary>
        public static string IdMapping(string id)
        {
            return id;
        }

        /// <summary>Ribbon command buttons for the macros (to drag onto the ribbon), or null for none.</summary>
        public static RibbonItemCollection CreateRibbonCommandButtons(Collection<MenuMacro> macros)
        {
            if (macros == null || macros.Count == 0)
                return null;
            RibbonItemCollection buttons = new RibbonItemCollection(null);
            foreach (MenuMacro macro in macros)
            {
                Customization.RibbonCommandButton button = new Customization.RibbonCommandButton(null);
                button.CopyFrom(macro);
                buttons.Add(button);
            }
            return buttons;
        }

        private static EvnoTec.Windows.RibbonItem QATButton(string id, string text)
        {
            return new EvnoTec.Windows.RibbonButton { Id = id, Name = text, Text = text };
        }
    }
}
