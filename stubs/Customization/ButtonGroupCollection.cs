// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The button groups of a menu group (its mouse or its digitizer buttons).</summary>
    [Serializable]
    public class ButtonGroupCollection : CustomizationCollection
    {
        /// <summary>Numbers up to this one are the fixed groups.</summary>
        private const int LastFixedGroup = 4;

        public ButtonGroupCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>The group of that number, or null.</summary>
        public ButtonGroup GetGroupByNumber(int number)
        {
            foreach (ButtonGroup group in List)
            {
                if (group.Number == number)
                    return group;
            }
            return null;
        }

        /// <summary>The groups numbered beyond the fixed ones, in the collection's order.</summary>
        public ArrayList GetCustomGroups()
        {
            ArrayList groups = new ArrayList();
            foreach (ButtonGroup group in List)
            {
                if (group.Number > LastFixedGroup)
                    groups.Add(group);
            }
            return groups;
        }
    }
}
