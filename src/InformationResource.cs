/*
 * Picks the localized title and help text shown for a customization tree node, based on the node's
 * item type. The constructor does all the work once, after which Title and Description can only be
 * read. HasInformation then tells callers whether anything was found. Each help paragraph is its
 * own string resource, and the paragraphs are joined with a blank line.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region [using]

    using System.Text;
    using Windows.Data;
    using Windows.Presentation;

    #endregion

    /// <summary>
    /// Summary description for InformationResource.
    /// </summary>
    internal class InformationResource
    {
        public string Title { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// True when either text is non-empty; a node type with no branch leaves both properties
        /// null and yields false.
        /// </summary>
        public bool HasInformation
        {
            get
            {
                return (!string.IsNullOrEmpty(Title) || !string.IsNullOrEmpty(Description));
            }
        }

        /// <summary>
        /// The item must not be null, since its ItemType is read at once. Each matching branch sets
        /// both properties and returns, so exactly one branch applies; types without a branch leave
        /// the object empty.
        /// </summary>
        public InformationResource(CUITVItem cUITreeViewItem)
        {
            TreeViewItemType type = cUITreeViewItem.ItemType;
            // This comparison splits the enumeration by its underlying values: Workspaces,
            // ToolBars and Menus can only be reached in the first block, and every other handled
            // type only in the else block. Reordering TreeViewItemType could move a type into the
            // block that never tests for it.
            if (type <= TreeViewItemType.Menus)
            {
                if (type == TreeViewItemType.Workspaces)
                {
                    // Strings come from LocalResources, which tries the database library before
                    // the CUI library and may return null for an unknown id.
                    this.Title = LocalResources.GetString("ID_INFO3005");
                    // Paragraphs are joined with "\n\n". Concatenation turns a missing (null)
                    // string into empty text, so a multi-part Description is never null and always
                    // contains its separators.
                    this.Description = LocalResources.GetString("ID_INFO3639") + "\n\n" + LocalResources.GetString("ID_INFO3707");
                    return;
                }

                if (type == TreeViewItemType.ToolBars)
                {
                    this.Title = LocalResources.GetString("ID_INFO3729");
                    this.Description = LocalResources.GetString("ID_INFO3651") + "\n\n" + LocalResources.GetString("ID_INFO3715");
                    return;
                }

                if (type == TreeViewItemType.Menus)
                {
                    this.Title = LocalResources.GetString("ID_INFO3540");
                    this.Description = LocalResources.GetString("ID_INFO3653") + "\n\n" + LocalResources.GetString("ID_INFO3716");
                    return;
                }
            }
            else
            {
                if (type == TreeViewItemType.ShortcutMenus)
                {
                    this.Title = LocalResources.GetString("ID_INFO3655");
                    this.Description = LocalResources.GetString("ID_INFO3661");
                    return;
                }

                if (type == TreeViewItemType.KeyboardShortCuts)
                {
                    this.Title = LocalResources.GetString("ID_INFO3663");
                    this.Description = LocalResources.GetString("ID_INFO3664") + "\n\n" + LocalResources.GetString("ID_INFO3717") + "\n\n" + LocalResources.GetString("ID_INFO3718");
                    return;
                }

                if (type == TreeViewItemType.ShortcutKeys)
                {
                    this.Title = LocalResources.GetString("ID_INFO3730");
                    this.Description = LocalResources.GetString("ID_INFO3731") + "\n\n" + LocalResources.GetString("ID_INFO3732");
                    return;
                }

                if (type == TreeViewItemType.DoubleClickActions)
                {
                    this.Title = LocalResources.GetString("ID_INFO3658");
                    this.Description = LocalResources.GetString("ID_INFO3666");
                    return;
                }

                if (type == TreeViewItemType.MouseButtons)
                {
                    this.Title = LocalResources.GetString("ID_INFO3659");
                    this.Description = LocalResources.GetString("ID_INFO3668");
                    return;
                }

                if (type == TreeViewItemType.LispFiles)
                {
                    this.Title = LocalResources.GetString("ID_INFO3733");
                    this.Description = LocalResources.GetString("ID_INFO3734") + "\n\n" + LocalResources.GetString("ID_INFO3735");
                    return;
                }

                if (type == TreeViewItemType.PartialCUIFiles)
                {
                    this.Title = LocalResources.GetString("ID_INFO3587");
                    // The third resource is used as a format string with
                    // MainWindow.ApplicationCaption as its only argument; a placeholder index
                    // above {0} in that text would make string.Format throw.
                    this.Description = LocalResources.GetString("ID_INFO3675") + "\n\n" + LocalResources.GetString("ID_INFO3720") + "\n\n" + string.Format(LocalResources.GetString("ID_INFO3721"), MainWindow.ApplicationCaption);
                    return;
                }

                if (type == TreeViewItemType.QuickAccessToolbars)
                {
                    this.Title = LocalResources.GetString("ID_INFO3006");
                    this.Description = LocalResources.GetString("ID_INFO3641");
                    return;
                }

                if (type == TreeViewItemType.RibbonRoot)
                {
                    this.Title = LocalResources.GetString("ID_INFO3015");
                    this.Description = LocalResources.GetString("ID_INFO3644") + "\n\n" + LocalResources.GetString("ID_INFO3645");
                    return;
                }

                if (type == TreeViewItemType.RibbonTabSet)
                {
                    this.Title = LocalResources.GetString("ID_INFO3722");
                    this.Description = LocalResources.GetString("ID_INFO3647");
                    return;
                }

                if (type == TreeViewItemType.RibbonPanels)
                {
                    this.Title = LocalResources.GetString("ID_INFO3723");
                    this.Description = LocalResources.GetString("ID_INFO3649") + "\n\n" + LocalResources.GetString("ID_INFO3708") + "\n\n" + LocalResources.GetString("ID_INFO3709");
                    return;
                }

                if (type == TreeViewItemType.RibbonContextualTabStates)
                {
                    this.Title = LocalResources.GetString("ID_INFO3724");
                    // As the last branch, this one leaves the constructor without an explicit
                    // return.
                    this.Description = LocalResources.GetString("ID_INFO3711") + "\n\n" + LocalResources.GetString("ID_INFO3712") + "\n\n" + LocalResources.GetString("ID_INFO3713");
                }
            }
        }
    }
}
