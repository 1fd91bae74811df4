// Stand-in for the ZaldeLix CAD program's API (its ribbon library); not part of the editor.
namespace EvnoTec.ZaldeLix.Ribbon
{
    /// <summary>A contextual tab rule: the state of the program in which contextual tabs show.</summary>
    public class Rule
    {
        private string mUid;
        private string mDisplayName;

        /// <summary>The id that a customization file's tab selector names.</summary>
        public string Uid
        {
            get { return mUid; }
            set { mUid = value; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }
    }
}
