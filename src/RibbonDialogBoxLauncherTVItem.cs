/*
 * Represents a ribbon panel's dialog-box launcher as a tree item and decides what may be dropped
 * onto it. A drag is accepted only when every dragged command is a menu macro or a ribbon control
 * whose registered control is exactly a plain ribbon button. Other drag data falls back to the
 * base handling. A drop adds no child item: a ribbon control sets the launcher's command id to the
 * control's uid, and a menu macro is copied into the launcher itself.
 */
using System;
using System.Text;
using ZcUtil;
using Win = System.Windows;
using EvnoTec.Customization.PlotConfigurations;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonDialogBoxLauncherTVItem : RibbonCommandHolderTVItem
    {
        #region Constructors

        public RibbonDialogBoxLauncherTVItem(RibbonDialogBoxLauncher item,
            CustomizationSection custSection)
            : base(item, custSection)
        {
            Header = LocalResources.GetString("ID_MENU0036");
        }
        #endregion

        #region drag/drop handling
        /// <summary>
        /// The loop stops at the first rejected command, so one bad entry blocks the whole drag.
        /// For example, a list holding a macro and a ribbon toggle control that is not exactly a
        /// button ends with no effect. An absent or empty command list is left to the base class.
        /// </summary>
        internal override void TVItemDragOver(Win.DragEventArgs e, Win.DragDropEffects initialEffects)
        {
            CommandList commands = (CommandList)e.Data.GetData(typeof(CommandList));
            if (commands != null && commands.Count > 0)
            {
                bool invalidCommand = false;
                foreach (CommandListItem cmd in commands)
                {
                    if (!cmd.IsMenuMacro && !cmd.IsRibbonControl)
                    {
                        e.Effects = Win.DragDropEffects.None;
                        invalidCommand = true;
                        break;
                    }
                    if (cmd.IsRibbonControl && !IsRibbonButton(cmd.Uid))
                    {
                        e.Effects = Win.DragDropEffects.None;
                        invalidCommand = true;
                        break;
                    }
                }
                if (!invalidCommand)
                {
                    e.Effects = initialEffects;
                }
            }
            else
            {
                base.TVItemDragOver(e, initialEffects);
            }
        }

        private bool IsRibbonButton(string id)
        {
            EvnoTec.Windows.RibbonItem ribbonControl = EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.
                                                            GetRibbonControl(id, false);
            if (ribbonControl == null)
            {
                return false;
            }
            // This requires the exact runtime type, so controls of types derived from the button
            // type are rejected even though the is-check alone would pass them. An unknown id also
            // yields false.
            return ((((object)ribbonControl) is EvnoTec.Windows.RibbonButton) && (((object)ribbonControl).GetType().FullName == "EvnoTec.Windows.RibbonButton"));

        }

        /// <summary>
        /// Returns this item on success and null to reject. The launcher is updated in place, so no
        /// new tree item is created.
        /// </summary>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, 
            CUITVItem mouseOverTVItem, 
            MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction)
        {
            if (commandListItem.IsRibbonControl)
            {
                if (!IsRibbonButton(commandListItem.Uid))
                {
                    return null;
                }
                Launcher.CommandID = commandListItem.Uid;
                return this;
            }
            MenuMacro mm = commandListItem.MenuMacro;
            if (mm == null)
            {
                return null;
            }
            Launcher.CopyFrom(mm);
            return this;
        }
        #endregion

#region Object Model Implementation

        /// <summary>
        /// Button and command-button tree items may be dropped onto the launcher as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos
        {
            get;
            private set;
        } = new DropPermissionInfo[]{
            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Child),

        };
#endregion
    }
}
