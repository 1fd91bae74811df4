// Tests of the element keys of the lists (UidPair) and the selection they make up (SelectedUidList).
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace ObbeVo.Tests
{
    public class UidPairTests
    {
        /// <summary>
        /// Builds a new section whose only set value is its menu group name, the text that ToString
        /// puts before the colon.
        /// </summary>
        private static CustomizationSection Section(string group)
        {
            CustomizationSection section = new CustomizationSection();
            section.MenuGroupName = group;
            return section;
        }

        [Fact]
        public void Pairs_AreEqualBySectionAndUid_WhateverTheirType()
        {
            CustomizationSection section = Section("ACAD");
            CustomizationSection sameGroupName = Section("ACAD");
            // Only this pair is given an interface type; the pairs compared below leave it out, so
            // equality and the hash code must not depend on it.
            UidPair pair = new UidPair(section, "ID_Line", UidPair.ControlInterfaceType.NotZControl);

            Assert.True(pair == new UidPair(section, "ID_Line"));
            Assert.True(pair.Equals(new UidPair(section, "ID_Line")));
            Assert.Equal(pair.GetHashCode(), new UidPair(section, "ID_Line").GetHashCode());
            Assert.True(pair != new UidPair(section, "ID_Arc"));
            // Two separate sections with the same group name still give unequal pairs, so the
            // group name alone never makes two pairs equal.
            Assert.True(pair != new UidPair(sameGroupName, "ID_Line"));
        }

        // The list is rebuilt with new dummy sections, and its control entries must still be found.
        [Fact]
        public void ControlEntries_OfARebuiltList_KeepEqualPairs()
        {
            // Each list runs initControlElements on its own, so each makes its own dummy sections.
            CommandList first = new CommandList();
            first.initControlElements(null);
            CommandList rebuilt = new CommandList();
            rebuilt.initControlElements(null);

            // Even so, the first entries of the two lists compare equal, and the first and second
            // entries do not.
            Assert.True(first[0].UidPair == rebuilt[0].UidPair);
            Assert.True(first[0].UidPair != rebuilt[1].UidPair);
            // Dummy sections made for two different controls give unequal pairs even when the uid,
            // "Layer", is the same.
            Assert.True(new UidPair(new DummyCustomizationSection(CommandList.ToolBarControl), "Layer")
                != new UidPair(new DummyCustomizationSection(CommandList.RibbonControl), "Layer"));
        }

        [Fact]
        public void Pair_IsNeverEqualToNull()
        {
            UidPair pair = new UidPair(Section("ACAD"), "ID_Line");
            UidPair none = null;

            // Both operand orders are checked. A null on either side must not throw, and a null
            // pair equals only null.
            Assert.False(pair == none);
            Assert.False(none == pair);
            Assert.True(none == null);
        }

        [Fact]
        public void ToString_GivesGroupAndUid_OrNullWithoutSection()
        {
            Assert.Equal("ACAD:ID_Line", new UidPair(Section("ACAD"), "ID_Line").ToString());
            // Without a section there is no group name to print, so ToString returns null instead
            // of a group and uid text.
            Assert.Null(new UidPair(null, "ID_Line").ToString());
        }

        [Fact]
        public void SelectedUidList_ToString_ListsThePairs()
        {
            CustomizationSection section = Section("ACAD");
            SelectedUidList list = new SelectedUidList();
            Assert.Equal("<none>", list.ToString());

            list.Add(new UidPair(section, "ID_Line"));
            Assert.Equal("[ACAD:ID_Line]", list.ToString());

            list.Add(new UidPair(section, "ID_Arc"));
            // Pairs are joined by a comma with no space, in the order they were added.
            Assert.Equal("[ACAD:ID_Line,ACAD:ID_Arc]", list.ToString());
        }
    }
}
