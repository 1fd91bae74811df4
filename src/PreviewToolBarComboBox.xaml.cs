/*
 * Shows one toolbar item as a combo box in the toolbar preview, with the same selection,
 * insertion-marker and drag-and-drop behaviour as the preview buttons. Its height follows the
 * host's large or small image setting, and its width is fixed at three and a half times that
 * height. Press and release are caught in the tunnelling preview handlers, which run before the
 * combo box's own bubbling mouse handling, so the position is recorded and selection is made
 * regardless of that handling. Moves and drag events go to DragDropManager.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The ComboBox for Toolbars
    /// </summary>
    internal partial class PreviewToolBarComboBox : ComboBox, IPreviewToolBarItem, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        public ToolbarItemBase ToolbarItem
        {
            get;
            private set;
        }

        public static double ComboBoxHeight
        {
            get
            {
                // Unlike the button's sizes, this calls Instance() without a null check, so
                // CustomizationHostServices.Instance() must return an instance whenever this is
                // read.
                return CustomizationHostServices.Instance().ToolBarUseLargeImage() ? StaticResources.LargeImageHeight : StaticResources.SmallImageHeight;
            }
        }

        public static double ComboBoxWidth
        {
            get
            {
                // For example, a height of 32 gives a width of 112.
                return PreviewToolBarComboBox.ComboBoxHeight * 3.5;
            }
        }

        public Toolbar Toolbar
        {
            get
            {
                return MainWindow.Instance?.toolbarPreviewControl?.Toolbar;
            }
        }

        private bool mIsSelected;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, whether or not the value changed.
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
                    this.PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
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
            // Follows the same rules as the button. An unchanged value is ignored. A non-None
            // value clears the neighbour on the side of the marker held before this assignment. A
            // combo box missing from the toolbar keeps its old marker and is not redrawn.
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
                    if (index == -1)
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

                mInsertionMarker = value;
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Left-press position relative to MainWindow, or (-1, -1) when none is recorded;
        /// DragDropManager.OnMouseMove updates it by reference.
        /// </summary>
        private System.Windows.Point mPreviousMousePoint = new System.Windows.Point(-1, -1);

        /// <summary>
        /// A ComboBox to add in the ToolBar
        /// </summary>
        /// <param name="toolbarItem">
        /// The toolbar item shown by the combo box
        /// </param>
        public PreviewToolBarComboBox(ToolbarItemBase toolbarItem)
        {
            ToolbarItem = toolbarItem;
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            PathGeometry myPathGeometry = new PathGeometry();
            PathFigure myPathFigure = new PathFigure();
            // Draws the same filled red strip as the button: three units wide on the marked edge
            // and one unit past the top and bottom.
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

                //Draw insert marker
                drawingContext.DrawGeometry(System.Windows.Media.Brushes.Red, null, myPathGeometry);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // Offers copy or move while a drag is over the combo box.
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
            // As in the button, the manager handles drag-over before the base handler.
            DragDropManager.OnDragOver(this, e);
            base.OnDragOver(e);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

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

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // Reset for every mouse button before the base handler, so the next move starts with
            // no recorded press.
            mPreviousMousePoint = new Point(-1, -1);
            base.OnPreviewMouseUp(e);

            if (e.ChangedButton == MouseButton.Left)
            {
                // A left release selects this combo box and its item in the preview control.
                MainWindow.Instance.toolbarPreviewControl.SelectToolBarItem(this, ToolbarItem, true);
            }
        }
    }
}
