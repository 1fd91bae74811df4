using EvnoTec.ZaldeLix.Customization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

using UIInputElement = System.Windows.UIElement;
using System.IO;
using System.Windows.Threading;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Drag and drop on the toolbar preview. SourceDragButton is set only while a button from the
    /// preview itself is being dragged.
    /// </summary>
    class DragDropManager
    {

        #region Fields
        public static Control SourceDragButton = null;
        static bool IsToolBarContentDragging = false;
        static Cursor mNoneCursor = new Cursor(LocalResources.GetResourceStream("ZwCui_Delete.cur").Stream, true);
        static bool ESCKeyPressed = false;
        #endregion


        #region Methods
        public static void OnDragOver(Control c, DragEventArgs e)
        {
            // Drop effects not allowed by default
            e.Effects = DragDropEffects.None;

            // If we are moving internal buttons, 
            // we care only on what button user is over
            if (null!=SourceDragButton)
            {
                // Moving a preview button is allowed anywhere on the preview; the drop then
                // decides what happens.
                e.Effects = DragDropEffects.Move;
            }

            // If we are dropping commands copy them
            // Command list doens't support dragging of more than 1 (any) item, so
            // lets check if there is only one available
            object commandListData = e.Data.GetData(typeof(CommandList));
            if (null != commandListData)
            {
                // We could have a dashboard control in our list, can not drop it into a toolbar.
                foreach (CommandListItem item in commandListData as CommandList)
                {
                    // One dashboard or ribbon control in the dragged list rejects the whole drop.
                    if (item.IsDashboardControl || item.IsRibbonControl)
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }
                }

                // Copy tems
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                // We could also drop _treeView IDataObjects. Probaby from our tree view
                object customCommandItemData = e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems));
                if (null != customCommandItemData)
                {
                    // Valid drop items by default
                    Type[] valid = new Type[] { typeof(ToolbarItemTVItem), 
                        typeof(ToolbarItemSeparatorTVItem), 
                        typeof(ToolbarControlTVItem),
                        typeof(ToolbarTVItem),  // NOTE: this is used when create toolbars
                        typeof(ToolbarFlyoutTVItem)
                         };

                    MultiSelectTreeView.DragDropTVItems dragDropItems = (MultiSelectTreeView.DragDropTVItems)customCommandItemData;
                    // Only the item under the drag point is checked against the allowed types, not
                    // every selected item.
                    if (null != valid && Array.IndexOf(valid, dragDropItems.PointOfDrag.GetType()) >= 0)
                    {
                        // Just copy it, there may be only one item
                        e.Effects = DragDropEffects.Copy;
                    }
                    
                }
            }


        
            // Determine if we need to draw insertion mark
            if ((DragDropEffects.None!= e.Effects) && (c!=SourceDragButton))
            {
                // No marker is drawn on the button that is being dragged.
                setInsertionMarker(c, e.GetPosition(c));
            }
            
        }//OnDragOver

        /// <summary>
        /// Clears the marker on this item and on the neighbour it was paired with. The neighbour is
        /// the left one for a left marker and the right one for a right marker.
        /// </summary>
        public static void OnDragLeave(IPreviewToolBarItem dragDropToolBarBase)
        {
            // Sanity check
            ToolBar tlb = MainWindow.Instance.toolbarPreviewControl.toolBar;
            int index = tlb.Items.IndexOf(dragDropToolBarBase);
            if (-1 == index)
            {
                return;
            }

            // Determine which item we need to cleanup
            IPreviewToolBarItem itemToClean = null;
            if (InsertionMarker.Left == dragDropToolBarBase.InsertionMarker)
            {
                if (0 != index)
                {
                    itemToClean = tlb.Items[index - 1] as IPreviewToolBarItem;
                    itemToClean.InsertionMarker = InsertionMarker.None;
                }
            }
            else if (InsertionMarker.Right == dragDropToolBarBase.InsertionMarker && index != tlb.Items.Count - 1)
            {
                itemToClean = tlb.Items[index + 1] as IPreviewToolBarItem;
                itemToClean.InsertionMarker = InsertionMarker.None;
            }
            dragDropToolBarBase.InsertionMarker = InsertionMarker.None;
        }//OnDragLeave


        public static void OnDrop( Control control, DragEventArgs e)
        {
            ToolbarPreviewControl tpc = MainWindow.Instance.toolbarPreviewControl;
            Toolbar addToToolbar = tpc.Toolbar;

            // A drop on the left half inserts before the target and a drop on the right half
            // inserts after it. After the last item the insert point stays null, which appends.
            bool isLeft = (e.GetPosition(control).X < (control.ActualWidth / 2));

            int addAtIndex = tpc.toolBar.Items.IndexOf(control);

            // If items are not in sync bail out
            if (tpc.toolBar.Items.Count != addToToolbar.ToolbarItems.Count)
            {
                return;
            }


            // This is the current selected item that we dop on
            ToolbarItemBase selectedItem = tpc.SelectedItem;
            ToolbarItemBase insertAt = null;
            if (isLeft)
            {
                insertAt = addToToolbar.ToolbarItems[addAtIndex];
            }
            else if ((addAtIndex+1) < tpc.toolBar.Items.Count)
            {
                insertAt = addToToolbar.ToolbarItems[addAtIndex+1];
            }


            // NOTE, Original item source
            if (null!=SourceDragButton)
            {
                // Leave the item intakt (SelectedItem takes care of this) 
                if (SourceDragButton == control)
                {
                    tpc.SelectToolBarItem(selectedItem, false);
                    return;
                }

                // The new position is the same as the old one
                if ((SourceDragButton as IPreviewToolBarItem).ToolbarItem == insertAt)
                {
                    tpc.UpdatePreview();
                    return;
                }


                // Move control to new position
                ArrayList arMoveSrc = new ArrayList();
                arMoveSrc.Add(((IPreviewToolBarItem)SourceDragButton).ToolbarItem);

                addToToolbar.CustomizationSection.MoveItems(addToToolbar.ToolbarItems,
                    addToToolbar.ToolbarItems,
                    insertAt, arMoveSrc);

                tpc.UpdatePreview();
                return;
            }

            // Check if this is a toolbar control being dragged
            CommandList cl = (CommandList)e.Data.GetData(typeof(CommandList));
            bool IsCommandChanged = false;
            if (null != cl)
            {
                foreach (CommandListItem item in cl)
                {
                    // NOTE: Should check for way items are added in command.cs if further changes are made

                    // Toolbar controls
                    if (item.Source == CommandList.ToolBarControl)
                    {
                        // The control type is stored in the item's Uid as an enum name. An unknown
                        // name throws here.
                        ControlType ct = (ControlType)Enum.Parse(typeof(ControlType), item.Uid, false);
                        // The index is looked up again for each item, because each insert shifts
                        // positions. A null insert point gives -1.
                        addAtIndex = addToToolbar.ToolbarItems.IndexOf(insertAt);
                        ToolbarControl tc = new ToolbarControl(ct,  
                            addToToolbar,addAtIndex);

                        // Done .. next
                    }
                    else //assume command
                    {
                        MenuMacro macro = tpc.Toolbar.CustomizationSection.CloneMenuMacro(item.MenuMacro, false);
                        if (null == macro)
                        {
                            // One failed macro clone abandons the rest of the drop, and the
                            // preview is not refreshed.
                            return;
                        }

                        // NOTE: if macro create fails , a message box will be dispalyed from
                        // customization manager automatically
                        addAtIndex = addToToolbar.ToolbarItems.IndexOf(insertAt);
                        ToolbarButton btn = new ToolbarButton(macro.ElementID, null,
                            addToToolbar, addAtIndex);
                    }

                    IsCommandChanged = true;
                }
            }


            // Questionable .. do we copy then ? it run smooth like this. The downside is that
            // the copy mode is controlled from commandtreeview.
            MultiSelectTreeView.DragDropTVItems dndItems = (MultiSelectTreeView.DragDropTVItems)e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems));
            if (null != dndItems)
            {
                foreach (CUITVItem tvItem in dndItems.TreeViewItems)
                {
                    // Get item
                    ToolbarItemBase src = tvItem.Tag as ToolbarItemBase;
                    Toolbar toolbar = tvItem.Tag as Toolbar;

                    // We need to clone the ToolBarItem
                    if ( null!= src)
                    {
                        addToToolbar.ToolbarItems.Clone(src, insertAt);
                    }

                    // ANd its the same with Toolbar items. Let create Flyouts
                    if (null != toolbar)
                    {
                        int index=addToToolbar.ToolbarItems.IndexOf(insertAt);
                        ToolbarFlyout flyout = new ToolbarFlyout(toolbar.Name,
                            toolbar.Description,
                            toolbar.CustomizationSection.MenuGroupName,
                            toolbar.Aliases[0],
                            addToToolbar, index);
                    }

                    IsCommandChanged = true;
                }
            }
            
            // Update if there were any changes
            if (IsCommandChanged)
            {
                tpc.UpdatePreview();
            }
        }//DoDrop


        /// <summary>
        /// Starts an internal drag of a preview button. A drag ending with no effect and without
        /// Escape removes the button from the toolbar.
        /// </summary>
        public static void OnMouseMove(Control control,MouseEventArgs e,ref Point lastMousePoint )
        {
            // Get current mouse position
            Point currenMouse = e.GetPosition(MainWindow.Instance);

            // Check we only move if we pressed left button .. since this
            // may be used for contex menu and stuff
            if (MouseButtonState.Pressed!=e.LeftButton)
            {
                return;
            }

            // NOTE: If this button has been moved directly from the command tree
            // there exists no lastMousePoint at all, and we just ignore it and start
            // the drag
            if (IsMouseMoved(currenMouse, lastMousePoint, 2) || IsToolBarContentDragging)
            {
                return;
            }

            ToolbarPreviewControl tpc = MainWindow.Instance.toolbarPreviewControl;
            SourceDragButton = control;

            // modify selected item before dragging
            tpc.SelectedControl = control;
            tpc.SelectedItem = (control as IPreviewToolBarItem)?.ToolbarItem;

            DataObject dndObject = new DataObject();
            // At least one element (any type) is needed or we will get no callbacks
            dndObject.SetData(" ", " ");

            // Do the drag (move) lie;
            ESCKeyPressed = false;
            DragDropEffects copyFlag = DragDropEffects.None; 
            try
            {
                // Set during the drag so that move events raised while DoDragDrop runs do not
                // start a nested drag.
                IsToolBarContentDragging = true;
                control.QueryContinueDrag += QueryContinueDrag;
                control.GiveFeedback += GiveFeedback;
                copyFlag = DragDrop.DoDragDrop(control,
                                                    dndObject,
                                                    DragDropEffects.Copy | DragDropEffects.Move);
            }
            catch
            {
            }
            finally
            {
                // Handlers are detached in finally so that later drags do not attach them twice.
                control.GiveFeedback -= GiveFeedback;
                control.QueryContinueDrag -= QueryContinueDrag;
                IsToolBarContentDragging = false;
            }

            // NOTE: Dropped item (this one) ends in recylebin (is removed) unless dropped on a valid
            // target such as toolbarpreview, flyout or treeview (toolbars). Notice that this mose move callback
            // wont trigger outside a control, so this event wont trigger if the ite is dropped on command tree (
            // because they dont support drag and drop, as the mouse wont get valid callbacks), which means that
            // items originating from the commandtree is removed.
            //
            // Check for escape key first, if it's pressed, do not remove 
            if (DragDropEffects.None == copyFlag && !ESCKeyPressed)
            {
                Toolbar toolbar = tpc.Toolbar;

                // Remove the dragged button from the toolbarpreview
                IPreviewToolBarItem pview = control as IPreviewToolBarItem;
                toolbar.ToolbarItems.Remove(pview.ToolbarItem); 

                // Notice the updatePreview depends on an up to date UpdateUI for the propertyTabView
                // The Reset only removes the toolbarPreview.Selected (which is the dragged one)
                tpc.UpdatePreview();
                
            }

            // Reset for next click
            lastMousePoint = new Point(-1, -1);
            SourceDragButton = null;

        }//OnMouseMove


        private static void QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (true == e.EscapePressed)
            {
                ESCKeyPressed = true;
            }
        }//QueryContinueDrag

        /// <summary>
        /// Shows the delete cursor while the drop would have no effect, to signal that releasing
        /// removes the button.
        /// </summary>
        private static void GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (DragDropEffects.None == e.Effects)
            {
                if (null != mNoneCursor)
                {
                    e.UseDefaultCursors = false;
                    Mouse.SetCursor(mNoneCursor);
                }
            }
            else
            {
                e.UseDefaultCursors = true;
            }
            // Marked handled so the system does not set its own cursor over the custom one.
            e.Handled = true;
        }//GiveFeedback

        /// dding to makes Drag and drop feel more liveling
        public static void setInsertionMarker(Control mouseOverControl, Point mousePoint)
        {
            // Sanity
            ToolbarPreviewControl tpc = MainWindow.Instance?.toolbarPreviewControl;
            if (tpc == null)
            {
                return;
            }

            ToolBar tlb = tpc?.toolBar;
            if (tlb == null)
            {
                return;
            }

            // Get position of button user is over, notice there may be no siblings
            int index = tlb.Items.IndexOf(mouseOverControl);
            if (-1 == index)
            {
                return;
            }

            // Get siblings if any
            Control leftSibling = null;
            Control rightSibling = null;

        // Left sibling.. don't get it if it is the dragged button
        if (index != 0)
            {
                leftSibling = tlb?.Items[index - 1] as Control;
            if (SourceDragButton == leftSibling)
            {
                leftSibling = null;
            }
        }

        // Right sibling... don't get it if it is the dragged button
        if (index != (tlb.Items.Count - 1))
            {
                rightSibling = tlb?.Items[index + 1] as Control;
            if (SourceDragButton == rightSibling)
            {
                rightSibling = null;
            }
        }

            // Just update the buttons.
            mouseOverControl.InvalidateVisual();
        
            // Set the marker
            if (mousePoint.X < (mouseOverControl.ActualWidth / 2))
            {
                (mouseOverControl as IPreviewToolBarItem).InsertionMarker = InsertionMarker.Left;
                if (null != leftSibling)
                {
                    (leftSibling as IPreviewToolBarItem).InsertionMarker = InsertionMarker.Right;
                }
            }
            else
            {
                (mouseOverControl as IPreviewToolBarItem).InsertionMarker = InsertionMarker.Right;
                if (null != rightSibling)
                {
                    (rightSibling as IPreviewToolBarItem).InsertionMarker = InsertionMarker.Left;
                }
            }

        }//setInsertionMarker

        /// Returns true if mouse hasn't moved more than tolerance
        private static bool IsMouseMoved(Point ptLast, Point ptNow, double tolerance = 2)
        {
            // True only when both axes differ by less than the tolerance; for example 1.5 and 0.5
            // with tolerance 2 gives true.
            return ((Math.Abs(ptLast.X - ptNow.X) < tolerance) &&
                     (Math.Abs(ptLast.Y - ptNow.Y) < tolerance)); 
        }


        /// Determines if mouse is over frameworkElement by using clientcoordinates as input.
        private static bool IsMouseInFrameworkElement(FrameworkElement frameworkElement)
        {
            Point pt = Mouse.GetPosition(frameworkElement);
            // Edges count as inside, so a point exactly at the width or height gives true.
            return  pt.X >= 0 && pt.Y >= 0 && pt.X <= frameworkElement.ActualWidth && pt.Y <= frameworkElement.ActualHeight;
        }


        #endregion

    }
}
