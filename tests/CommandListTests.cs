// Tests of the command list's entries (CommandListItem) and the list itself (CommandList).
using System.Collections.Generic;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace ObbeVo.Tests
{
    /// <summary>
    /// Exercises CommandListItem, the entry the command list shows for a macro or a control, and
    /// CommandList, the collection that sorts, searches and fills those entries. Helpers make a
    /// section named by its menu group, a new macro in it, and items that wrap either a macro or a
    /// control name under a DummyCustomizationSection named after the kind of control. Item tests
    /// read the columns through the indexer, Uid, Icon and UidPair; list tests check Sort, Contains
    /// and initControlElements, which adds the fixed toolbar controls and then the ribbon controls
    /// found in a menu group's ribbon panels.
    /// </summary>
    public class CommandListTests
    {
        /// <summary>
        /// The toolbar controls initControlElements adds, in the order it adds them; the tests
        /// compare item Uids against this order.
        /// </summary>
        private static readonly string[] ToolbarControlNames =
            { "Layer", "Linetype", "Lineweight", "Color", "PlotStyle", "TextStyle", "DimStyle", "TableStyle", "Sheet" };

        private static CustomizationSection Section(string group)
        {
            CustomizationSection section = new CustomizationSection();
            // The menu group name is what column 2 of a macro item shows, so Sort on that column
            // orders by it.
            section.MenuGroupName = group;
            return section;
        }

        private static MenuMacro NewMacro(CustomizationSection section, string name)
        {
            MenuMacro menuMacro = section.CreateNewMenuMacro();
            // Only the name is set here, so a test that needs an image on the macro sets it
            // itself.
            menuMacro.macro.Name = name;
            return menuMacro;
        }

        private static CommandListItem MacroItem(CustomizationSection section, MenuMacro menuMacro)
        {
            // The item's filter has command type User and the macro's own macro type.
            return new CommandListItem(section, menuMacro, new CommandListFilter(CommandListFilter.CommandType.User, menuMacro.macro.type));
        }

        private static CommandListItem ControlItem(string sectionName, string controlName, string displayName = null)
        {
            // The dummy section's name tells which kind of control the item is,
            // CommandList.ToolBarControl or CommandList.RibbonControl; displayName is the name a
            // ribbon control shows.
            return new CommandListItem(new DummyCustomizationSection(sectionName), controlName,
                new CommandListFilter(CommandListFilter.ControlElement.ToolBarControl), displayName);
        }

        private static IEnumerable<string> Names(CommandList list)
        {
            // The list is enumerated untyped, so entries are cast to read their command names in
            // list order.
            return list.Cast<CommandListItem>().Select(item => item.CommandName);
        }

        #region CommandListItem
        [Fact]
        public void MacroItem_ShowsNameAndSourceColumnsAndItsImage()
        {
            CustomizationSection section = Section("ACAD");
            MenuMacro line = NewMacro(section, "Line");
            line.macro.SmallImage = "Line.png";
            CommandListItem item = MacroItem(section, line);

            // Columns 0 and 1 both give the macro name and column 2 the menu group; the Uid is the
            // macro's ElementID, and the UidPair equals a new pair of the same section and id.
            Assert.Equal("Line", item[1]);
            Assert.Equal("Line", item[0]);
            Assert.Equal("ACAD", item[2]);
            Assert.Equal(line.ElementID, item.Uid);
            Assert.Equal("Line.png", item.Icon);
            // A macro without a small image gives an empty Icon, not null.
            Assert.Equal("", MacroItem(section, NewMacro(section, "Arc")).Icon);
            Assert.Equal(UidPair.ControlInterfaceType.NotZControl, item.UidPair.UidType);
            Assert.True(item.UidPair == new UidPair(section, line.ElementID));
        }

        [Fact]
        public void ToolbarControlItem_IsNamedByItsResourceString()
        {
            CommandListItem item = ControlItem(CommandList.ToolBarControl, "Layer");

            Assert.True(item.IsToolbarControl);
            Assert.False(item.IsRibbonControl);
            // The shown name comes from the resource string for the control name: Layer gives
            // Layer Control, while the Uid keeps the bare name.
            Assert.Equal("Layer Control", item.CommandName);
            Assert.Equal("Layer", item.Uid);
            Assert.Equal("", item.Icon);
            Assert.Equal(UidPair.ControlInterfaceType.Toolbar, item.UidPair.UidType);
        }

        [Fact]
        public void RibbonControlItem_IsNamedByItsDisplayName()
        {
            CommandListItem item = ControlItem(CommandList.RibbonControl, "Layer", "Layer List");

            Assert.True(item.IsRibbonControl);
            Assert.False(item.IsToolbarControl);
            // A ribbon control takes the display name passed in, and column 2 shows the ribbon
            // control source name.
            Assert.Equal("Layer List", item.CommandName);
            Assert.Equal(CommandList.RibbonControl, item[2]);
            Assert.Equal(UidPair.ControlInterfaceType.Ribbon, item.UidPair.UidType);
        }

        // Only the exact name of a ControlType above None is a toolbar control.
        [Fact]
        public void ControlItem_WithAnotherName_IsNoControlAndHasNoName()
        {
            CommandListItem none = ControlItem(CommandList.ToolBarControl, "None");
            CommandListItem lowerCase = ControlItem(CommandList.ToolBarControl, "layer");

            Assert.False(none.IsToolbarControl);
            Assert.False(lowerCase.IsToolbarControl);
            // Lowercase layer fails the exact match, so the item is no toolbar control and its
            // name is empty.
            Assert.Equal("", lowerCase.CommandName);
        }

        [Fact]
        public void CommandName_RenamesTheMacroOrReplacesTheControlName()
        {
            CustomizationSection section = Section("ACAD");
            MenuMacro line = NewMacro(section, "Line");
            CommandListItem macroItem = MacroItem(section, line);
            CommandListItem controlItem = ControlItem(CommandList.ToolBarControl, "Layer");

            // On a macro item CommandName renames the macro itself; on a control item it replaces
            // the control name, so the Uid becomes Sheet and the shown name is looked up again as
            // Sheet Control.
            macroItem.CommandName = "Polyline";
            controlItem.CommandName = "Sheet";

            Assert.Equal("Polyline", line.macro.Name);
            Assert.Equal("Sheet", controlItem.Uid);
            Assert.Equal("Sheet Control", controlItem.CommandName);
        }
        #endregion

        #region CommandList
        [Fact]
        public void Sort_OrdersByCommandOrSourceColumn()
        {
            CommandList list = new CommandList();
            // Each macro gets its own section, so the command column and the source column give
            // different orders.
            foreach (string[] entry in new[] { new[] { "Line", "Beta" }, new[] { "Arc", "Gamma" }, new[] { "Circle", "Alpha" } })
            {
                CustomizationSection section = Section(entry[1]);
                list.Add(MacroItem(section, NewMacro(section, entry[0])));
            }

            // Column 1 ascending sorts by command name: Arc, Circle, Line.
            list.Sort(1, true);
            Assert.Equal(new[] { "Arc", "Circle", "Line" }, Names(list));

            // Column 2 descending sorts by source, Gamma, Beta, Alpha, which gives Arc, Line,
            // Circle.
            list.Sort(2, false);
            Assert.Equal(new[] { "Arc", "Line", "Circle" }, Names(list));
        }

        [Fact]
        public void Contains_FindsOnlyTheWrappedMacro()
        {
            CustomizationSection section = Section("ACAD");
            MenuMacro line = NewMacro(section, "Line");
            CommandList list = new CommandList();
            list.Add(ControlItem(CommandList.ToolBarControl, "Layer"));
            list.Add(MacroItem(section, line));

            // Contains finds the macro wrapped by an item even with a control item in front of it;
            // another macro of the same section is not found, and null gives false.
            Assert.True(list.Contains(line));
            Assert.False(list.Contains(NewMacro(section, "Line2")));
            Assert.False(list.Contains(null));
        }

        [Fact]
        public void InitControlElements_AddsToolbarControlsAndEachRibbonControlOnce()
        {
            // The ribbon puts one control directly in a row, one in a row panel and one in a fold
            // panel, and a second panel repeats LayerCombo with another text.
            MenuGroup menuGroup = Section("ACAD").MenuGroup;
            RibbonRoot root = menuGroup.RibbonRoot;
            RibbonPanelSource panel = new RibbonPanelSource(root);
            root.RibbonPanelSources.Add(panel);
            RibbonRow row = new RibbonRow(panel);
            panel.Items.Add(row);
            row.Items.Add(new RibbonControl(row) { Id = "LayerCombo", Text = "Layers" });
            RibbonRowPanel rowPanel = new RibbonRowPanel(row);
            row.Items.Add(rowPanel);
            rowPanel.Items.Add(new RibbonControl(rowPanel) { Id = "ColorCombo", Text = "Colors" });
            RibbonFoldPanel foldPanel = new RibbonFoldPanel(row);
            row.Items.Add(foldPanel);
            foldPanel.Items.Add(new RibbonControl(foldPanel) { Id = "StyleCombo", Text = "Styles" });
            RibbonPanelSource otherPanel = new RibbonPanelSource(root);
            root.RibbonPanelSources.Add(otherPanel);
            otherPanel.Items.Add(new RibbonControl(otherPanel) { Id = "LayerCombo", Text = "Layers again" });

            CommandList list = new CommandList();
            list.initControlElements(menuGroup);

            List<CommandListItem> toolbarItems = list.Cast<CommandListItem>().Where(item => item.IsToolbarControl).ToList();
            List<CommandListItem> ribbonItems = list.Cast<CommandListItem>().Where(item => item.IsRibbonControl).ToList();
            Assert.Equal(list.Count, toolbarItems.Count + ribbonItems.Count);
            Assert.Equal(ToolbarControlNames, toolbarItems.Select(item => item.Uid));
            // The nested row panel and fold panel are walked too, and the repeated LayerCombo is
            // listed once, with the text Layers of the first one found.
            Assert.Equal(new[] { "LayerCombo", "ColorCombo", "StyleCombo" }, ribbonItems.Select(item => item.Uid));
            Assert.Equal(new[] { "Layers", "Colors", "Styles" }, ribbonItems.Select(item => item.CommandName));
            // Toolbar items match category index 3 and ribbon items index 4, with the first group
            // index 14 and no group entries, as in the filter tests.
            Assert.All(toolbarItems, item => Assert.True(new CommandListFilter(3, 14, 0).Matches(item.Filter)));
            Assert.All(ribbonItems, item => Assert.True(new CommandListFilter(4, 14, 0).Matches(item.Filter)));
        }

        [Fact]
        public void InitControlElements_WithoutAMenuGroup_AddsOnlyToolbarControls()
        {
            CommandList list = new CommandList();
            // A null menu group is allowed: the list then holds only the nine toolbar controls.
            list.initControlElements(null);

            Assert.Equal(ToolbarControlNames, list.Cast<CommandListItem>().Select(item => item.Uid));
        }
        #endregion
    }
}
