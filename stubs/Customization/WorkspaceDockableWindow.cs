// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A dockable window of the program as a workspace lists it: its name, the command that opens
    /// it, its transparency and its place on screen.
    /// </summary>
    [Serializable]
    public class WorkspaceDockableWindow : CustomizationElement
    {
        private string mCommandName;
        private YesNoIgnoreToggle mUseTransparency = YesNoIgnoreToggle.Ignore;
        private int mTransparencyAmount;
        private int mXCoordinate;
        private int mYCoordinate;
        private int mHeight;
        private int mWidth;

        public WorkspaceDockableWindow(string name, string commandName) : base(null)
        {
            base.Name = name;
            mCommandName = commandName;
        }

        public string CommandName
        {
            get { return mCommandName; }
            set { mCommandName = value; }
        }

        public YesNoIgnoreToggle UseTransparency
        {
            get { return mUseTransparency; }
            set { mUseTransparency = value; }
        }

        /// <summary>Transparency in percent.</summary>
        public int TransparencyAmount
        {
            get { return mTransparencyAmount; }
            set { mTransparencyAmount = value; }
        }

        public int XCoordinate
        {
            get { return mXCoordinate; }
            set { mXCoordinate = value; }
        }

        public int YCoordinate
        {
            get { return mYCoordinate; }
            set { mYCoordinate = value; }
        }

        public int Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }
    }
}
