// Stand-in for the ZaldeLix CAD program's API (its ribbon library); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Ribbon
{
    /// <summary>Decides which contextual ribbon tabs show, by its rules.</summary>
    public class ContextualTabEvaluator
    {
        private readonly List<Rule> mRules = new List<Rule>
        {
            new Rule { Uid = "TextEditorActive", DisplayName = "Text Editor Active" },
            new Rule { Uid = "HatchSelected", DisplayName = "Hatch Selected" },
            new Rule { Uid = "BlockEditorOpen", DisplayName = "Block Editor Open" },
            new Rule { Uid = "ImageSelected", DisplayName = "Image Selected" },
            new Rule { Uid = "TableSelected", DisplayName = "Table Selected" }
        };

        /// <summary>The rules of the program's contextual tabs.</summary>
        public List<Rule> Rules
        {
            get { return mRules; }
        }
    }
}
