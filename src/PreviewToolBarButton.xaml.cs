/*
 * Shows one toolbar item as an image button in the toolbar preview and takes part in drag-and-drop
 * reordering. A left press records the pointer position. Each mouse move hands that position by
 * reference to DragDropManager, and a left release clears it and asks the preview control to
 * select this item. Drag enter, over, leave and drop events go to DragDropManager, which can set
 * InsertionMarker. Setting the marker clears a neighbour's marker and triggers a redraw, and
 * OnRender then paints a red strip on the marked side. IsSelected raises PropertyChanged so bound
 * visuals can react.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The Button for Tools
    /// </summary>
    internal partial class PreviewToolBarButton : Button, IPreviewToolBarItem, System.ComponentModel.INotifyPropertyChanged
    {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ToolbarItemBase ToolbarItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the large width only when host services exist and report large images. If
        /// Instance() is null, the null-conditional yields null, which is not true, so the small
        /// width is used.
        /// </summary>
        public static double ImageWidth
        {
            get
            {
                return CustomizationHostServices.Instance()?.ToolBarUseLargeImage() == true ? StaticResources.LargeImageWidth : StaticResources.SmallImageWidth;
            }
        }

        /// <summary>
        /// Uses the same large-or-small choice as ImageWidth, including the fallback to small when
        /// host services are absent.
        /// </summary>
        public static double ImageHeight
        {
            get
            {
                return CustomizationHostServices.Instance()?.ToolBarUseLargeImage() == true ? StaticResources.LargeImageHeight : StaticResources.SmallImageHeight;
            }
        }

        /// <summary>
        /// Looked up through MainWindow.Instance on every read; it is null when the window or its
        /// preview control is not present.
        /// </summary>
        public Toolbar Toolbar
        {
            get
            {
                return MainWindow.Instance?.toolbarPreviewControl?.Toolbar;
            }
        }

        public ImageSource ImageSource
        {
            set
            {
                image.Source = value;
            }
        }

        private bool mIsSelected;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value has not
        /// changed.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return mIsSelected;
            }
            set
            {
                mIsSelected = value;
                //Notify "IsSelected"
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        private InsertionMarker mInsertionMarker;
        public InsertionMarker InsertionMarker
        {
            get
            {
                return mInsertionMarker;
            }
            // Assigning the value already held does nothing. For a non-None value, the neighbour
            // to clear is chosen from the marker this button holds before the new value is stored:
            // Left clears the item before it, Right clears the item after it, and nothing is
            // cleared at either end of the toolbar. If this button is not among the toolbar's
            // items, the setter returns without storing the value or redrawing.
            set
            {
                if (mInsertionMarker == value)
                {
                    return;
                }

                if (value != InsertionMarker.None)
                {
                    //Remove other item's insert marker
                    ToolBar toolBar = MainWindow.Instance.toolbarPreviewControl.toolBar as ToolBar;
                    int index = toolBar.Items.IndexOf(this);
                    if (-1 == index)
                    {
                        return;
                    }

                    IPreviewToolBarItem preItem = null;
                    if (InsertionMarker.Left == mInsertionMarker)
                    {
                        if (index != 0)
                        {
                            preItem = toolBar.Items[index - 1] as IPreviewToolBarItem;
                            preItem.InsertionMarker = InsertionMarker.None;
                        }
                    }
                    else if (InsertionMarker.Right == mInsertionMarker)
                    {
                        if (index != toolBar.Items.Count - 1)
                        {
                            preItem = toolBar.Items[index + 1] as IPreviewToolBarItem;
                            preItem.InsertionMarker = InsertionMarker.None;
                        }
                    }
                }

                // The value is stored before InvalidateVisual so that the next OnRender reads the
                // new marker.
                mInsertionMarker = value;
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Pointer position relative to MainWindow at the last left press. It is (-1, -1) until a
        /// press and again after every release, and DragDropManager.OnMouseMove receives it by
        /// reference and may change it.
        /// </summary>
        private System.Windows.Point mPreviousMousePoint = new System.Windows.Point(-1, -1);

        /// <summary>
        /// A Button to add in the ToolBar
        /// </summary>
        /// <param name="toolbarItem">
        /// The toolbar item shown by the button
        /// </param>
        public PreviewToolBarButton(ToolbarItemBase toolbarItem)
        {
            ToolbarItem = toolbarItem;
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            PathGeometry myPathGeometry = new PathGeometry();
            PathFigure myPathFigure = new PathFigure();
            // Fills a red strip three units wide, from x = -1 to 2 for Left or from ActualWidth -
            // 2 to ActualWidth + 1 for Right, reaching one unit above and below the button. With
            // no pen, the open figure is filled rather than stroked, and nothing extra is drawn
            // for None.
            if (InsertionMarker.Left == mInsertionMarker)
            {
                myPathFigure.StartPoint = new System.Windows.Point(2, -1);
                myPathFigure.Segments.Add(new LineSegment(new System.Windows.Point(-1, -1), true));
                myPathFigure.Segments.Add(new LineSegment(new System.Windows.Point(-1, ActualHeight + 1), true));
                myPathFigure.Segments.Add(new LineSegment(new System.Windows.Point(2, ActualHeight + 1), true));
                myPathFigure.IsClosed = false;
                myPathGeometry.Figures.Add(myPathFigure);

                //Draw insert marker
                drawingContext.DrawGeometry(System.Windows.Media.Brushes.Red, null, myPathGeometry);
            }
            else if (InsertionMarker.Right == mInsertionMarker)
            {
                myPathFigure = new PathFigure();
                myPathFigure.StartPoint = new System.Windows.Point(ActualWidth - 2, -1);
                myPathFigure.Segments.Add(new LineSegment(new System.Windows.Point(ActualWidth + 1, -1), true));
                myPathFigure.Segments.Add(new LineSegment(new System.Windows.Point(ActualWidth + 1, ActualHeight + 1), true));
                myPathFigure.Segments.Add(new LineSegment(new System.Windows.Point(ActualWidth - 2, ActualHeight + 1), true));
                myPathFigure.IsClosed = false;
                myPathGeometry.Figures.Add(myPathFigure);

                drawingContext.DrawGeometry(System.Windows.Media.Brushes.Red, null, myPathGeometry);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // Effects are set before the base handler runs, so a drag over this button is offered
            // copy or move.
            e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
            base.OnDragEnter(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            DragDropManager.OnDragLeave(this);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            DragDropManager.OnDrop(this, e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // DragDropManager sees drag-over before the base handler does, whereas in drag-leave
            // and drop the base handler runs first.
            DragDropManager.OnDragOver(this, e);
            base.OnDragOver(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.ChangedButton == MouseButton.Left)
            {
                mPreviousMousePoint = e.GetPosition(MainWindow.Instance);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            DragDropManager.OnMouseMove(this, e, ref mPreviousMousePoint);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Reset before anything else and for every mouse button, so the next move starts with
            // no recorded press.
            mPreviousMousePoint = new Point(-1, -1);
            base.OnMouseUp(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                // Only a left release selects, passing this control together with its ToolbarItem
                // to the preview control.
                MainWindow.Instance.toolbarPreviewControl.SelectToolBarItem(this, ToolbarItem, true);
            }
        }
    }
}
