/*
 * Typed list of command-list entries: the full list the command list control keeps, the filtered
 * list it shows, and the data a drag from the list carries. It sorts entries by column, and on
 * request appends an entry for every toolbar control and every ribbon control. Control entries
 * belong to dummy sections named ToolBarControl or RibbonControl, which is how the rest of the
 * editor tells them from macros.
 */
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    public class CommandList : CollectionBase
    {
        /// <summary>
        /// Menu group name of the dummy section that toolbar control entries carry, shown as their
        /// source.
        /// </summary>
        public static string ToolBarControl { get; } = "Toolbar Controls";

        /// <summary>
        /// Menu group name of the dummy section that ribbon control entries carry, shown as their
        /// source.
        /// </summary>
        public static string RibbonControl { get; } = "Ribbon Controls";

        public CommandListItem this[int index]
        {
            get
            {
                return (CommandListItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public void Add(CommandListItem item)
        {
            List.Add(item);
        }

        /// <summary>
        /// Whether an entry wraps this very macro.
        /// </summary>
        public bool Contains(MenuMacro menuMacro)
        {
            if (menuMacro == null)
            {
                return false;
            }
            foreach (CommandListItem item in List)
            {
                if (item?.MenuMacro == menuMacro)
                {
                    return true;
                }
            }
            return false;
        }

        internal void Sort(int column, bool ascending)
        {
            // With one entry or none there is nothing to sort.
            if (List.Count >= 2)
            {
                ListItemComparer comparer = new ListItemComparer(column, ascending);
                InnerList.Sort(comparer);
            }
        }

        /// <summary>
        /// Appends an entry for every toolbar control type (the ControlType values above 0 up to
        /// Sheet, which CommandListItem.IsToolbarControl accepts) and one for every ribbon control
        /// that the menu group's ribbon panels hold, each control id once.
        /// </summary>
        public void initControlElements(MenuGroup menuGroup)
        {
            CustomizationSection toolbarSection = new DummyCustomizationSection(ToolBarControl);
            ArrayList types = new ArrayList();
            foreach (ControlType type in Enum.GetValues(typeof(ControlType)))
            {
                if (0 < type && type <= ControlType.Sheet && !types.Contains(type))
                {
                    types.Add(type);
                    Add(new CommandListItem(toolbarSection, type.ToString(),
                        new CommandListFilter(CommandListFilter.ControlElement.ToolBarControl), null));
                }
            }

            RibbonRoot ribbonRoot = menuGroup?.RibbonRoot;
            if (ribbonRoot?.RibbonPanelSources != null)
            {
                CustomizationSection ribbonSection = new DummyCustomizationSection(RibbonControl);
                ArrayList ids = new ArrayList();
                foreach (RibbonPanelSource panelSource in ribbonRoot.RibbonPanelSources)
                {
                    addRibbonControls(panelSource?.Items, ribbonSection, ids);
                }
            }
        }

        /// <summary>
        /// Walks rows, sub-panels and fold panels; a control's display name is its text.
        /// </summary>
        private void addRibbonControls(IEnumerable items, CustomizationSection ribbonSection, ArrayList ids)
        {
            if (items == null)
            {
                return;
            }
            foreach (object item in items)
            {
                RibbonControlBase control = item as RibbonControlBase;
                if (control != null && !(item is RibbonCommandButton))
                {
                    if (!string.IsNullOrEmpty(control.Id) && !ids.Contains(control.Id))
                    {
                        ids.Add(control.Id);
                        Add(new CommandListItem(ribbonSection, control.Id,
                            new CommandListFilter(CommandListFilter.ControlElement.RibbonControl), control.Text ?? control.Id));
                    }
                }
                else if (item is RibbonRow)
                {
                    addRibbonControls((item as RibbonRow).Items, ribbonSection, ids);
                }
                else if (item is RibbonRowPanel)
                {
                    addRibbonControls((item as RibbonRowPanel).Items, ribbonSection, ids);
                }
                else if (item is RibbonFoldPanel)
                {
                    addRibbonControls((item as RibbonFoldPanel).Items, ribbonSection, ids);
                }
            }
        }

        /// <summary>
        /// The id and text a toolbar control gets when it becomes a ribbon control: the name of its
        /// control type, which is also the name its command-list entry carries.
        /// </summary>
        public static string GetStringForControlType(ControlType controlType)
        {
            return controlType.ToString();
        }
    }
}
