// Stand-in for the ZaldeLix CAD program's API (its runtime classes); not part of the editor.
using System;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>
    /// The dictionary of runtime classes, in the order of the class table. Entries are found by
    /// name, or by position numbered from 1 to Count.
    /// </summary>
    public class Dictionary
    {
        private readonly List<RXClass> mClasses = new List<RXClass>();

        public int Count
        {
            get { return mClasses.Count; }
        }

        /// <summary>
        /// The class of that name (null when there is none), or at that position from 1 to Count
        /// (another position throws).
        /// </summary>
        public RXObject At(object key)
        {
            if (key is int)
            {
                int index = (int)key;
                if (index < 1 || index > mClasses.Count)
                    throw new Exception("Index out of range: " + index);
                return mClasses[index - 1];
            }
            string name = key as string;
            return mClasses.Find(c => c.Name == name);
        }

        internal RXClass Add(RXClass rxClass)
        {
            mClasses.Add(rxClass);
            return rxClass;
        }

        internal RXClass FindByType(Type type)
        {
            return mClasses.Find(c => c.Type == type);
        }
    }
}
