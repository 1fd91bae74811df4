// Tests of the command list's category filter: the combo box index map and Matches.
using EvnoTec.ZaldeLix.Customization;
using Xunit;
using CommandType = EvnoTec.ZaldeLix.Customization.CommandListFilter.CommandType;
using ControlElement = EvnoTec.ZaldeLix.Customization.CommandListFilter.ControlElement;

namespace ObbeVo.Tests
{
    /// <summary>
    /// Checks how CommandListFilter turns a combo box index into a category and how Matches
    /// compares that category filter with the filter carried by a macro or control item. Category
    /// builds a filter from an index, the first menu group index and a count of group entries,
    /// while Macro and the two static control filters stand for the listed items. Each test picks
    /// one index and asserts which item filters pass, so together they pin the index map: 0 and 1
    /// for all commands without or with controls, 2 custom, 3 toolbar controls, 4 ribbon controls,
    /// 5 a macro type, then the menu groups and the legacy entry after them.
    /// </summary>
    public class CommandListFilterTests
    {
        // CommandTypeComoBox puts the menu group entries at index 14, before the last fixed ones.
        private const int FirstGroupIndex = 14;

        /// <summary>
        /// Item filters built from a control element, standing for entries that list a control
        /// rather than a macro.
        /// </summary>
        private static readonly CommandListFilter ToolbarControl = new CommandListFilter(ControlElement.ToolBarControl);
        private static readonly CommandListFilter RibbonControl = new CommandListFilter(ControlElement.RibbonControl);

        /// <summary>
        /// Item filter of a macro: its command type and macro type, with MacroType.None as the
        /// plain case the category tests compare against.
        /// </summary>
        private static CommandListFilter Macro(CommandType type, MacroType macroType = MacroType.None)
        {
            return new CommandListFilter(type, macroType);
        }

        /// <summary>
        /// Category filter for a combo box index; groupEntries is how many menu group entries the
        /// combo box holds from FirstGroupIndex on, and it shifts the entries placed after them.
        /// </summary>
        private static CommandListFilter Category(int index, int groupEntries = 0)
        {
            return new CommandListFilter(index, FirstGroupIndex, groupEntries);
        }

        [Fact]
        public void AllCommandsOnly_ListsMacrosButNoLegacyBrowserLabelsOrControls()
        {
            CommandListFilter all = Category(0);

            Assert.False(all.IncludeControls);
            Assert.True(all.Matches(Macro(CommandType.User)));
            Assert.True(all.Matches(Macro(CommandType.Type3, MacroType.Toolbar)));
            // Index 0 leaves out Legacy and BrowserLabel macros even though their command type is
            // User, so the macro type is checked besides the command type.
            Assert.False(all.Matches(Macro(CommandType.User, MacroType.Legacy)));
            Assert.False(all.Matches(Macro(CommandType.User, MacroType.BrowserLabel)));
            Assert.False(all.Matches(ToolbarControl));
        }

        [Fact]
        public void AllCommandsAndControls_AlsoListsControls()
        {
            CommandListFilter all = Category(1);

            // Index 1 differs from index 0 by IncludeControls, and then both toolbar and ribbon
            // controls pass along with the macros.
            Assert.True(all.IncludeControls);
            Assert.True(all.Matches(Macro(CommandType.Type0)));
            Assert.True(all.Matches(ToolbarControl));
            Assert.True(all.Matches(RibbonControl));
        }

        [Fact]
        public void ControlCategories_ListOnlyTheirKindOfControl()
        {
            CommandListFilter toolbar = Category(3);
            CommandListFilter ribbon = Category(4);

            // Indexes 3 and 4 each pass one control element only, and no macro.
            Assert.True(toolbar.IncludeControls);
            Assert.True(toolbar.Matches(ToolbarControl));
            Assert.False(toolbar.Matches(RibbonControl));
            Assert.False(toolbar.Matches(Macro(CommandType.User)));
            Assert.True(ribbon.Matches(RibbonControl));
            Assert.False(ribbon.Matches(ToolbarControl));
        }

        [Fact]
        public void CustomCommands_ListOnlyUserMacros()
        {
            CommandListFilter custom = Category(2);

            // Index 2 is decided by command type: a User macro passes, a Type0 macro does not.
            Assert.True(custom.Matches(Macro(CommandType.User)));
            Assert.False(custom.Matches(Macro(CommandType.Type0)));
        }

        [Fact]
        public void MacroTypeCategory_ListsOnlyMacrosOfThatType()
        {
            CommandListFilter sheet = Category(5);

            // Index 5 needs the exact macro type Sheet; None or Shortcut with the same command
            // type fails.
            Assert.True(sheet.Matches(Macro(CommandType.Type2, MacroType.Sheet)));
            Assert.False(sheet.Matches(Macro(CommandType.Type2)));
            Assert.False(sheet.Matches(Macro(CommandType.Type2, MacroType.Shortcut)));
        }

        // Items of the n-th menu group get verticalCommandGroup(n), as CommandTypeComoBox.addCommandType gives.
        [Fact]
        public void MenuGroupEntries_ListTheMacrosOfTheirGroup()
        {
            // With two group entries, index 14 is group 0 and index 15 is group 1: the offset from
            // FirstGroupIndex is the n given to verticalCommandGroup.
            CommandListFilter first = Category(FirstGroupIndex, 2);
            CommandListFilter second = Category(FirstGroupIndex + 1, 2);
            CommandListFilter ofFirst = Macro(CommandListFilter.verticalCommandGroup(0));
            CommandListFilter ofSecond = Macro(CommandListFilter.verticalCommandGroup(1));

            Assert.True(first.Matches(ofFirst));
            Assert.False(first.Matches(ofSecond));
            Assert.False(first.Matches(Macro(CommandType.User)));
            Assert.True(second.Matches(ofSecond));
            Assert.False(second.Matches(ofFirst));
        }

        [Fact]
        public void LegacyEntry_MovesDownByTheMenuGroupEntries()
        {
            CommandListFilter legacyItem = Macro(CommandType.User, MacroType.Legacy);

            // With no group entries the legacy entry sits at 16; with two it moves to 18 (16 + 2),
            // and there it matches only Legacy macros, not a plain User macro.
            Assert.True(Category(16).Matches(legacyItem));
            Assert.True(Category(18, 2).Matches(legacyItem));
            Assert.False(Category(18, 2).Matches(Macro(CommandType.User)));
        }
    }
}
