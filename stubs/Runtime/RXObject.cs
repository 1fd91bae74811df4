// Stand-in for the ZaldeLix CAD program's API (its runtime classes); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>Root of the program's runtime objects; each knows its runtime class.</summary>
    public class RXObject
    {
        private RXClass mClass;

        /// <summary>The object's runtime class: the one that created it, else the one of its .NET type.</summary>
        internal RXClass Class
        {
            get { return mClass ?? GetClass(GetType()); }
            set { mClass = value; }
        }

        /// <summary>The runtime class of a .NET type, or of its nearest base type that has one.</summary>
        public static RXClass GetClass(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                RXClass rxClass = SystemObjects.ClassDictionary.FindByType(t);
                if (rxClass != null)
                    return rxClass;
            }
            return null;
        }
    }
}
