// Tests of the keyboard shortcut list (ShortcutKeyList, its rows, filter and comparer, KeyCommandMap)
// on rows made from the stand-in's accelerators as ShortcutKeyListInterface makes them.
using System;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;
using Status = EvnoTec.ZaldeLix.Customization.ShortcutKeyListControl.Status;
using KeyType = EvnoTec.ZaldeLix.Customization.ShortcutKeyListControl.Type;

namespace ObbeVo.Tests
{
    [Collection("static state")]
    public class ShortcutKeyTests
    {
        // Mono loads the nested enums of the WPF class ShortcutKeyListControl only after a first
        // failed attempt, and a class with a field of them (the row filter) only after that.
        static ShortcutKeyTests()
        {
            LoadOnce(() => Status.All);
            LoadOnce(() => KeyType.All);
        }

        private static void LoadOnce(Func<object> load)
        {
            try
            {
                load();
            }
            catch (Exception)
            {
            }
        }

        private readonly CustomizationSection mSection = new CustomizationSection();
        private readonly ShortcutKeyList mList = new ShortcutKeyList();

        public ShortcutKeyTests()
        {
            mSection.MenuGroup.Name = "ACAD";
        }

        private ShortcutKeyListItem Row(string name, string keys)
        {
            MenuAccelerator accelerator = new MenuAccelerator(null, mSection.MenuGroup, mSection.MenuGroup.Accelerators.Count);
            accelerator.AcceleratorShortcutKey = keys;
            ShortcutKeyListFilter filter = new ShortcutKeyListFilter(KeyType.Accelerator, Status.Inactive);
            ShortcutKeyListItem row = new ShortcutKeyListItem(mSection, accelerator, accelerator.ElementID, name, accelerator.ShortcutKey(), new ShortcutKeyListFilter(filter));
            mList.Add(row);
            return row;
        }

        // The last row of a key is active, earlier ones inactive, rows without a key unassigned.
        [Fact]
        public void SetItemStatus_MarksDuplicateAndEmptyKeys()
        {
            ShortcutKeyListItem copy = Row("COPY", "CTRL+C");
            ShortcutKeyListItem none = Row("NEW", null);
            ShortcutKeyListItem copyClip = Row("COPYCLIP", "CTRL+C");
            ShortcutKeyListItem open = Row("OPEN", "CTRL+O");

            mList.setItemStatus();

            Assert.Equal(new[] { Status.Inactive, Status.Unassigned, Status.Active, Status.Active },
                new[] { copy.Status, none.Status, copyClip.Status, open.Status });
            Assert.True(copyClip.IsActive);
            Assert.False(copy.IsActive);
        }

        // The list view keeps the rows whose filter the chosen type and status match.
        [Fact]
        public void Filter_AllMatchesAnyTypeOrStatus()
        {
            Row("COPY", "CTRL+C");
            Row("NEW", "");
            Row("COPYCLIP", "CTRL+C");
            mList.setItemStatus();

            Func<ShortcutKeyListFilter, string[]> shown = f => mList.Cast<ShortcutKeyListItem>().Where(r => f.Matches(r.Filter)).Select(r => r.Name).ToArray();

            Assert.Equal(new[] { "COPY", "NEW", "COPYCLIP" }, shown(new ShortcutKeyListFilter(KeyType.All, Status.All)));
            Assert.Equal(new[] { "COPYCLIP" }, shown(new ShortcutKeyListFilter(KeyType.Accelerator, Status.Active)));
            Assert.Equal(new[] { "NEW" }, shown(new ShortcutKeyListFilter(KeyType.All, Status.Unassigned)));
            Assert.Empty(shown(new ShortcutKeyListFilter(KeyType.TemporaryOverride, Status.All)));
        }

        [Fact]
        public void Sort_OrdersByTheColumn_AscendingOrDescending()
        {
            Row("OPEN", "CTRL+O");
            Row("COPY", "CTRL+C");
            Row("SAVE", "CTRL+S");

            mList.Sort(2, true);
            Assert.Equal(new[] { "COPY", "OPEN", "SAVE" }, mList.Cast<ShortcutKeyListItem>().Select(r => r.Name));
            mList.Sort(1, false);
            Assert.Equal(new[] { "SAVE", "OPEN", "COPY" }, mList.Cast<ShortcutKeyListItem>().Select(r => r.Name));
        }

        // The Copy button: one tab-separated line per row of the chosen status.
        [Fact]
        public void ToString_GivesTheClipboardLinesOfTheRowsOfAStatus()
        {
            Row("COPY", "CTRL+C");
            Row("NEW", "");
            mList.setItemStatus();

            Assert.Equal("Active\tCOPY\tCTRL+C\tShortcut Keys\tACAD\r\nUnassigned\tNEW\t\tShortcut Keys\tACAD\r\n", mList.ToString(Status.All));
            Assert.Equal("Unassigned\tNEW\t\tShortcut Keys\tACAD\r\n", mList.ToString(Status.Unassigned));
            Assert.Equal("", mList.ToString(Status.Inactive));
        }

        // The keys editor asks which command a key runs: only active rows count.
        [Fact]
        public void KeyCommandMap_MapsTheActiveKeysToTheirCommands()
        {
            Row("COPY", "CTRL+C");
            Row("COPYCLIP", "CTRL+C");
            Row("NEW", "");
            mList.setItemStatus();

            KeyCommandMap.reinit(mList);

            Assert.Equal("COPYCLIP", KeyCommandMap.getCommand("CTRL+C"));
            Assert.Null(KeyCommandMap.getCommand(""));
            Assert.Null(KeyCommandMap.getCommand("CTRL+O"));
        }
    }
}
