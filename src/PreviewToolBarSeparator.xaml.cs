/*
 * Represents a separator in the toolbar preview. It keeps its toolbar item and an insertion marker
 * as plain data, never reports itself selected, and draws no marker and handles no drag or mouse
 * events itself.
 */
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The Separator for Toolbars
    /// </summary>
    internal partial class PreviewToolBarSeparator : Separator, IPreviewToolBarItem
    {
        public ToolbarItemBase ToolbarItem
        {
            get;
            private set;
        }

        public InsertionMarker InsertionMarker
        {
            get;
            set;
        }

        public bool IsSelected
        {
            // Always false, and assignments are ignored, so a separator can never appear selected.
            get
            {
                return false;
            }
            set
            {
            }
        }

        public Toolbar Toolbar
        {
            get
            {
                return MainWindow.Instance?.toolbarPreviewControl?.Toolbar;
            }
        }

        /// <summary>
        /// A Separator to add in the ToolBar
        /// </summary>
        /// <param name="toolbarItem">
        /// The toolbar item shown by the separator
        /// </param>
        public PreviewToolBarSeparator(ToolbarItemBase toolbarItem)
        {
            ToolbarItem = toolbarItem;
            InitializeComponent();
        }
    }
}
