// Tests of the workspace settings list (WSList): ordering, removal and name lookup.
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace ObbeVo.Tests
{
    public class WSListTests
    {
        /// <summary>
        /// Adds one item per name in the given order. Every item gets the same two flags, true and
        /// false.
        /// </summary>
        private static WSList List(params string[] names)
        {
            WSList list = new WSList();
            foreach (string name in names)
            {
                list.Add(new WSListItem(name, true, false));
            }
            return list;
        }

        /// <summary>
        /// Reads the display names by index, which is how the tests check the order after each
        /// call.
        /// </summary>
        private static string[] Names(WSList list)
        {
            return Enumerable.Range(0, list.Count).Select(i => list[i].DisplayName).ToArray();
        }

        [Fact]
        public void MoveUp_MovesOneSlotAndReturnsTheNewIndex()
        {
            WSList list = List("Drafting", "Modeling", "Classic");

            // Drafting, Modeling, Classic: moving Classic up from index 2 returns 1, its new
            // index.
            Assert.Equal(1, list.MoveUp(list[2]));
            Assert.Equal(new[] { "Drafting", "Classic", "Modeling" }, Names(list));
            // The first item, a null and an item that is not in the list each return -1 and leave
            // the order as it was, as the repeated check shows.
            Assert.Equal(-1, list.MoveUp(list[0]));
            Assert.Equal(-1, list.MoveUp(null));
            Assert.Equal(-1, list.MoveUp(new WSListItem("Other", true, false)));
            Assert.Equal(new[] { "Drafting", "Classic", "Modeling" }, Names(list));
        }

        [Fact]
        public void MoveDown_MovesOneSlotAndReturnsTheNewIndex()
        {
            WSList list = List("Drafting", "Modeling", "Classic");

            Assert.Equal(1, list.MoveDown(list[0]));
            Assert.Equal(new[] { "Modeling", "Drafting", "Classic" }, Names(list));
            // The last item cannot move down, so the call returns -1.
            Assert.Equal(-1, list.MoveDown(list[2]));
            Assert.Equal(-1, list.MoveDown(null));
        }

        [Fact]
        public void Remove_ReturnsTheIndexToSelectNext()
        {
            WSList list = List("A", "B", "C", "D", "E");

            // Removing B at index 1 returns 1, the index C now holds.
            Assert.Equal(1, list.Remove(list[1]));
            Assert.Equal(new[] { "A", "C", "D", "E" }, Names(list));
            // Here list[3] is E, the last item. Removing it returns 2, the index of D, which is
            // now last.
            Assert.Equal(2, list.Remove(list[3]));
            Assert.Equal(-1, list.Remove(new WSListItem("X", true, false)));

            WSList single = List("A");
            // Removing the only item empties the list and returns -1, since nothing is left to
            // select.
            Assert.Equal(-1, single.Remove(single[0]));
            Assert.Empty(single);
        }

        [Fact]
        public void Insert_PutsTheItemInPlaceAndJoinsItToTheList()
        {
            WSList list = List("Drafting", "Modeling");
            WSListItem separator = new WSListItem(null, true, true);

            // Insert returns the index it used. The inserted item then moves up like any member,
            // reaching 0 and stopping there.
            Assert.Equal(1, list.Insert(1, separator));
            Assert.Equal(0, list.MoveUp(separator));
            Assert.Equal(-1, list.MoveUp(separator));
        }

        [Fact]
        public void ContainsName_IgnoresCase_AndNeverMatchesAnEmptyName()
        {
            WSList list = List("Drafting");

            Assert.True(list.Contains("DRAFTING"));
            Assert.False(list.Contains("Modeling"));
            // An empty or a null name is never found, whatever the list holds.
            Assert.False(list.Contains(""));
            Assert.False(list.Contains((string)null));
        }
    }
}
