// Stand-in for the ZaldeLix CAD program's API (its runtime classes); not part of the editor.
namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>The program's global runtime objects.</summary>
    public static class SystemObjects
    {
        private static Dictionary sClassDictionary;

        /// <summary>The runtime classes, made from the class table on first use.</summary>
        public static Dictionary ClassDictionary
        {
            get { return sClassDictionary ?? (sClassDictionary = ClassTable.Build()); }
        }
    }
}
