/*
 * An entry of the object type list that the quick-properties "edit object type list" window shows:
 * a drawing class, its display name and its subtypes. EditObjectTypeCollectionTree builds these.
 */
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A drawing class offered for quick-property customization.
    /// </summary>
    internal class CUIObjectType
    {
        public string ClassName { get; private set; }

        public string DisplayName { get; private set; }

        /// <summary>
        /// How many entries of this class the edited object type collection holds already; 0 for a
        /// class that is not in it.
        /// </summary>
        public int Count { get; private set; }

        public List<CUIObjectSubType> SubTypes { get; private set; } = new List<CUIObjectSubType>();

        public CUIObjectType(string className, string displayName)
            : this(className, displayName, 0)
        {
        }

        public CUIObjectType(string className, string displayName, int count)
        {
            ClassName = className;
            DisplayName = displayName;
            Count = count;
        }
    }
}
