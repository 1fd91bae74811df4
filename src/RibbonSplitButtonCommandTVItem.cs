/*
 * Shows the primary command of a split button as a child node with a localized header. A
 * command-list drop on its bottom edge is passed to the parent node, and any other drop goes to
 * the base handling.
 */
using System.Text;
using System.Windows;
using EvnoTec.ZaldeLix.Customization.resources;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonSplitButtonCommandTVItem : RibbonCommandHolderTVItem
    {
        internal RibbonSplitButtonCommand Command
        {
            get
            {
                return Tag as RibbonSplitButtonCommand;
            }
        }

        public RibbonSplitButtonCommandTVItem(RibbonSplitButtonCommand item, CustomizationSection custSection)
            : base(item, custSection)
        {
            this.Header = LocalResources.GetString("IDS_PrimaryCommand");
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // mouseOverTVItem is passed on unchanged, so the parent sees the drop as aimed at this
            // command node.
            if(overMode == MultiSelectTreeView.TVItemOverMode.Bottom)
            {
                return this.Parent.OnCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
            }

            return base.OnCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        /// <summary>
        /// Command buttons and buttons are accepted both as siblings and as children, and another
        /// command node only as a child.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
                                                                                        {
                                                                                            new DropPermissionInfo(typeof(RibbonSplitButtonCommandTVItem), AllowedDropLocation.Child),
                                                                                            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.BrotherAndChild),
                                                                                            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.BrotherAndChild)
                                                                                        };

    }
}
