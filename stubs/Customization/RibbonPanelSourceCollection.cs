// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The ribbon panels of a file's ribbon.</summary>
    [Serializable]
    public class RibbonPanelSourceCollection : CustomizationCollection
    {
        public RibbonPanelSourceCollection(RibbonRoot owner) : base(owner)
        {
        }

        public void Add(RibbonPanelSource panel)
        {
            base.Add(panel);
        }

        /// <summary>Inserts a copy of the panel before the given one (or at the end); a name clash is resolved as the action says.</summary>
        public CustomizationElement Clone(RibbonPanelSource source, object insertBefore, ref ContainerCloneAction action)
        {
            RibbonPanelSource copy = CloneElement(source, insertBefore, ref action) as RibbonPanelSource;
            MenuContainers.AdoptRibbonMacros(copy, source.CustomizationSection, OwnerElement?.CustomizationSection);
            return copy;
        }

        /// <summary>The first panel whose Text is this text (ignoring case), or null.</summary>
        public RibbonPanelSource FindRibbonPanelWithText(string text)
        {
            foreach (RibbonPanelSource panel in this)
            {
                if (string.Equals(panel.Text, text, StringComparison.OrdinalIgnoreCase))
                    return panel;
            }
            return null;
        }

        /// <summary>Whether no panel has this Text (ignoring case).</summary>
        public bool IsTextFree(string text)
        {
            return FindRibbonPanelWithText(text) == null;
        }
    }
}
