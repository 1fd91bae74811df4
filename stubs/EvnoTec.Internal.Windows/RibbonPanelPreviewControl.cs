// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvnoTec.Windows;

namespace EvnoTec.Internal.Windows
{
    /// <summary>
    /// Shows the items of a ribbon panel source in a list and reports the item the user selects.
    /// </summary>
    public class RibbonPanelPreviewControl : Control
    {
        private readonly ListBox mItems = new ListBox();
        private RibbonPanelSource mSource;

        public RibbonPanelPreviewControl()
        {
            mItems.DisplayMemberPath = "Text";
            mItems.SelectionChanged += itemsSelectionChanged;
            AddVisualChild(mItems);
            AddLogicalChild(mItems);
        }

        /// <summary>Raised when the user selects an item of the panel.</summary>
        public event EventHandler<RibbonItemSelectionChangedEventArgs> SelectedItemChanged;

        /// <summary>The panel source shown.</summary>
        public RibbonPanelSource Source
        {
            get { return mSource; }
            set
            {
                mSource = value;
                mItems.ItemsSource = value?.Items;
            }
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return mItems;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            mItems.Measure(constraint);
            return mItems.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            mItems.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void itemsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedItemChanged?.Invoke(this, new RibbonItemSelectionChangedEventArgs(mItems.SelectedItem as RibbonItem));
        }
    }
}
