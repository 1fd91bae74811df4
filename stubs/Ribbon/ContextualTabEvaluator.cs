// Stand-in for the ZaldeLix CAD program's API (its ribbon library); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Ribbon
{
    /// <summary>Decides which contextual ribbon tabs show, by its rules.</summary>
    public class ContextualTabEvaluator
    {
        private readonly List<Rule> mRules = new List<Rule>();

        /// <summary>The rules; the stand-in's program defines none.</summary>
        public List<Rule> Rules
        {
            get { return mRules; }
        }
    }
}
