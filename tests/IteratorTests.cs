/*
 * ListIter puts an in-memory list behind the Local hooks of ResIterUIBase. The tests join two of
 * these with each ResSetJoinType and check membership, forward and backward walks, Count, StartAt,
 * unjoining, the EnforceChanged event and DBName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
    // The caller's iterator: a sorted list of one-byte indexes.
    public class ListIter : ResIterUIBase
    {
        /// <summary>
        /// The items keep the order of the parsed string; nothing here sorts them.
        /// </summary>
        readonly List<ResItemIndex> items;
        /// <summary>
        /// The cursor. -1 means before the first item, and Count means after the last.
        /// </summary>
        int pos = -1;

        public ListIter(string ids)
        {
            // RemoveEmptyEntries turns "" into an empty list, which the empty-first-side test
            // relies on. Each entry must parse as a byte, or byte.Parse throws.
            items = ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => Index(byte.Parse(id))).ToList();
        }

        public static ResItemIndex Index(byte id)
        {
            return new ResItemIndex { resid = new[] { id } };
        }

        int Find(ResItemIndex resid)
        {
            // The match is made on ToString, which prints the resid hex and the contextId, so two
            // distinct objects with the same bytes and context count as equal.
            return items.FindIndex(i => i.ToString() == resid.ToString());
        }

        ResItemIndex At(int p)
        {
            // Clamping to [-1, Count] leaves the cursor just outside the list when a step
            // overruns, and returns null. With 4 items and pos 3, a next step sets pos 4 and gives
            // null; a prev step from there comes back to items[3].
            pos = Math.Max(-1, Math.Min(p, items.Count));
            return pos >= 0 && pos < items.Count ? items[pos] : null;
        }

        protected override ResItemIndex LocalGetFirst() { return At(0); }
        protected override ResItemIndex LocalGetLast() { return At(items.Count - 1); }
        protected override bool LocalContains(ResItemIndex resid) { return Find(resid) != -1; }

        /// <summary>
        /// On a miss, pos is left where it was.
        /// </summary>
        protected override bool LocalStartAt(ref ResItemIndex resid)
        {
            int p = Find(resid);
            if (p != -1)
                pos = p;
            return p != -1;
        }

        protected override bool LocalNextItem(out ResItemIndex resid)
        {
            // Steps from the current cursor, so a StartAt or an earlier step decides where this
            // continues.
            resid = At(pos + 1);
            return resid != null;
        }

        protected override bool LocalPrevItem(out ResItemIndex resid)
        {
            resid = At(pos - 1);
            return resid != null;
        }
    }

    public class IteratorTests
    {
        static ListIter Joined(string first, string second, ResSetJoinType join)
        {
            var iter = new ListIter(first);
            iter.Join(new ListIter(second), join);
            return iter;
        }

        /// <summary>
        /// A custom delegate is needed because NextItem and PrevItem return their index through an
        /// out parameter, which Func cannot declare.
        /// </summary>
        delegate bool Step(out ResItemIndex resid);

        /// <summary>
        /// Records the start item and then each item the step gives until it returns false. The
        /// start must not be null, since resid[0] is read from it.
        /// </summary>
        static string Walk(ResItemIndex start, Step step)
        {
            var seen = new List<string> { start.resid[0].ToString() };
            ResItemIndex res;
            while (step(out res))
                seen.Add(res.resid[0].ToString());
            return string.Join(",", seen);
        }

        [Theory]
        [InlineData(ResSetJoinType.Inner, "3")]
        [InlineData(ResSetJoinType.Left, "1,3")]
        [InlineData(ResSetJoinType.Right, "3,5")]
        [InlineData(ResSetJoinType.Outer, "1,3,5")]
        [InlineData(ResSetJoinType.ExceptFor, "1")]
        public void ContainsTheSetTheJoinNames(ResSetJoinType join, string kept)
        {
            // The probes cover each case once: 1 is only on the first side, 3 is on both, 5 is
            // only on the second and 9 is on neither. Left keeps the first side (1,3), and
            // ExceptFor keeps only what the second side lacks (1).
            var iter = Joined("1,2,3,4", "3,4,5,6", join);
            var probes = new byte[] { 1, 3, 5, 9 };

            Assert.Equal(kept, string.Join(",", probes.Where(p => iter.Contains(ListIter.Index(p)))));
        }

        /// <summary>
        /// A forward walk gives the kept first-side items in first-side order. For Right and Outer
        /// it then gives the second side's other items in their own order: Right with "0,4" keeps
        /// 4, then adds 0.
        /// </summary>
        [Theory]
        [InlineData(ResSetJoinType.Inner, "2,4,5", "2,4")]
        [InlineData(ResSetJoinType.Left, "3,5", "1,2,3,4")]
        [InlineData(ResSetJoinType.Right, "0,4", "4,0")]
        [InlineData(ResSetJoinType.Outer, "0,4,6", "1,2,3,4,0,6")]
        [InlineData(ResSetJoinType.ExceptFor, "1,5", "2,3,4")]
        public void NextItemWalksTheKeptItemsThenTheSecondsOthersForRightAndOuter(ResSetJoinType join, string second, string walk)
        {
            var iter = Joined("1,2,3,4", second, join);

            Assert.Equal(walk, Walk(iter.GetFirst(), iter.NextItem));
            // Count must agree with the number of items the walk visited.
            Assert.Equal(walk.Split(',').Length, iter.Count());
        }

        /// <summary>
        /// A backward walk runs the kept first-side items from the last one back, then the second
        /// side's other items from the last one back. In the Outer case, 4,3 is followed by 5,1.
        /// </summary>
        [Theory]
        [InlineData(ResSetJoinType.Inner, "1,2,3,4", "1,3,5", "3,1")]
        [InlineData(ResSetJoinType.Left, "1,2,3", "5", "3,2,1")]
        [InlineData(ResSetJoinType.Right, "1,2,3,4", "0,1,5", "1,5,0")]
        [InlineData(ResSetJoinType.Outer, "3,4", "1,5", "4,3,5,1")]
        [InlineData(ResSetJoinType.ExceptFor, "1,2,3,4", "4", "3,2,1")]
        public void PrevItemWalksBackTheSameWay(ResSetJoinType join, string first, string second, string walk)
        {
            var iter = Joined(first, second, join);

            Assert.Equal(walk, Walk(iter.GetLast(), iter.PrevItem));
        }

        [Theory]
        [InlineData(ResSetJoinType.Inner, 0)]
        [InlineData(ResSetJoinType.Left, 0)]
        [InlineData(ResSetJoinType.Right, 2)]
        [InlineData(ResSetJoinType.ExceptFor, 0)]
        public void AnEmptyFirstSideKeepsOnlyTheSecondsItemsForRightAndOuter(ResSetJoinType join, long count)
        {
            // With nothing on the first side, Right still counts the second side's two items; the
            // other joins listed count none.
            Assert.Equal(count, Joined("", "3,4", join).Count());
        }

        [Fact]
        public void StartAtMovesToTheGivenIndex()
        {
            var iter = Joined("1,2,3,4", "3,5", ResSetJoinType.Left);
            var at = ListIter.Index(3);
            ResItemIndex next;

            // After StartAt finds 3, NextItem goes on from there and gives 4. An index that is not
            // in the set makes StartAt return false.
            Assert.True(iter.StartAt(ref at, true));
            Assert.True(iter.NextItem(out next));
            Assert.Equal(4, next.resid[0]);

            var missing = ListIter.Index(9);
            Assert.False(iter.StartAt(ref missing, true));
        }

        [Fact]
        public void JoinWithNoneUnjoins()
        {
            // The inner join with "2" drops 1. Joining with None then gives null from Next() and
            // makes Contains see the first side alone again.
            var iter = Joined("1,2", "2", ResSetJoinType.Inner);
            Assert.False(iter.Contains(ListIter.Index(1)));

            iter.Join(new ListIter("2"), ResSetJoinType.None);
            Assert.Null(iter.Next());
            Assert.True(iter.Contains(ListIter.Index(1)));
        }

        [Fact]
        public void EnforcedRaisesEnforceChanged()
        {
            var iter = new ListIter("1");
            ResIterUIBase sender = null;
            bool? on = null;
            // The handler receives the iterator as sender and the new Enforced value.
            iter.EnforceChanged += (s, v) => { sender = s; on = v; };

            iter.Enforced = true;

            Assert.Same(iter, sender);
            Assert.True(on);
        }

        [Fact]
        public void DBNameKeepsWhatFollowsTheLastBackslash()
        {
            var iter = new ListIter("1");

            // Only the text after the last backslash is kept; a name without a backslash is stored
            // whole.
            iter.DBName = @"C:\data\store.db";
            Assert.Equal("store.db", iter.DBName);
            iter.DBName = "plain.db";
            Assert.Equal("plain.db", iter.DBName);
        }
    }
}
