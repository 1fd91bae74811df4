// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon button with a drop-down list of items and a primary command slot. A change of its
    /// items raises its Modified event.
    /// </summary>
    [Serializable]
    public class RibbonSplitButton : RibbonCommandButton, ICustomizationContainer
    {
        private RibbonItemCollection mItems;
        private RibbonSplitButtonCommand mCommand;

        protected RibbonSplitButton()
        {
        }

        public RibbonSplitButton(CustomizationElement parent) : base(parent)
        {
        }

        public RibbonItemCollection Items
        {
            get { return mItems ?? (mItems = new RibbonItemCollection(this)); }
        }

        /// <summary>The primary command; every split button has one.</summary>
        public RibbonSplitButtonCommand Command
        {
            get { return mCommand ?? (mCommand = new RibbonSplitButtonCommand(this)); }
        }

        public CustomizationCollection ContainerCollection
        {
            get { return Items; }
        }

        /// <summary>From another split button also takes copies of its command and items.</summary>
        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonSplitButton splitButton = source as RibbonSplitButton;
            if (splitButton == null || splitButton == this)
                return;
            Command.CopyFrom(splitButton.Command);
            Items.CopyItemsFrom(splitButton.Items);
        }
    }
}
