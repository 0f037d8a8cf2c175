/*
 * Covers text parsing and small helpers. It checks RecordNotification.Parse on subject and body,
 * ScoreInfo.Parse, the text ID, hex and integer helpers in Utils and ResIterUIBase, and
 * ResItemIndex printing and cloning, along with the sort orders of notifications, scores and
 * matching blocks.
 */
using System;
using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
    public class ParsingTests
    {
        /// <summary>
        /// The body has one "Key: value" line per field, separated by "\n". RecordID ends up in
        /// ArchiveKey, and the mixed-case GUID is expected back unchanged.
        /// </summary>
        const string Body = "Date: 2026-03-01 10:20:30\nTable: texts\nGUID: 0123456789abcdef0123456789ABCDEF\nLCID: 1033\nRecordID: 77";

        /// <summary>
        /// The last row has spaces around the colon and inside the brackets and must still parse.
        /// The bracketed number becomes ProjectID only for Disassociated; for every other change
        /// ProjectID stays -1.
        /// </summary>
        [Theory]
        [InlineData("System Notification: Record Changed [7]", TextRecordModification.TextChanged)]
        [InlineData("System Notification: Record Descr Changed [7]", TextRecordModification.DescrChanged)]
        [InlineData("System Notification: Record Removed [7]", TextRecordModification.Deleted)]
        [InlineData("System Notification : Record Disassociated with [ 7 ]", TextRecordModification.Disassociated)]
        public void RecordNotificationReadsSubjectAndBody(string subject, TextRecordModification change)
        {
            var rn = RecordNotification.Parse(new SysEvent(), subject, Body);

            Assert.Equal(change, rn.ChangeType);
            Assert.Equal(new DateTime(2026, 3, 1, 10, 20, 30), rn.Date);
            Assert.Equal("texts", rn.TableName);
            Assert.Equal("0123456789abcdef0123456789ABCDEF", rn.GUID);
            Assert.Equal(1033, rn.LCID);
            Assert.Equal(77, rn.ArchiveKey);
            Assert.Equal(change == TextRecordModification.Disassociated ? 7 : -1, rn.ProjectID);
        }

        [Fact]
        public void DisassociatedWithoutAProjectNumberKeepsNoProject()
        {
            // Without a bracketed number, a Disassociated record has ProjectID -1.
            var rn = RecordNotification.Parse(new SysEvent(), "System Notification: Record Disassociated", Body);

            Assert.Equal(TextRecordModification.Disassociated, rn.ChangeType);
            Assert.Equal(-1, rn.ProjectID);
        }

        [Fact]
        public void RecordNotificationIsNullWhenSubjectOrBodyDoNotMatch()
        {
            // A subject without the "System Notification" prefix, or a body whose LCID key is
            // renamed, makes Parse return null.
            Assert.Null(RecordNotification.Parse(new SysEvent(), "Record Changed", Body));
            Assert.Null(RecordNotification.Parse(new SysEvent(), "System Notification: Record Changed", Body.Replace("LCID", "Locale")));
        }

        [Fact]
        public void RecordNotificationsSortByArchiveKeyThenDate()
        {
            // Notifications sort by ArchiveKey, then by Date, both ascending.
            var late = new RecordNotification { ArchiveKey = 1, Date = new DateTime(2026, 2, 1) };
            var early = new RecordNotification { ArchiveKey = 1, Date = new DateTime(2026, 1, 1) };
            var first = new RecordNotification { ArchiveKey = 0, Date = new DateTime(2026, 3, 1) };
            var list = new[] { late, first, early };

            Array.Sort(list);

            Assert.Equal(new[] { first, early, late }, list);
        }

        [Fact]
        public void ScoreInfoParsesAndSortsByWeightCountCategory()
        {
            // Entries are split on commas, and blank or empty entries are dropped. Each entry is
            // ID:Category:Weight:count, and the category is trimmed. Sorting: weight 3.5 (ID 2)
            // first, then the three weight-2 entries with count 7 before count 5, and for count 7
            // category "a" (ID 4) before "c" (ID 3).
            var scores = ScoreInfo.Parse("1:a:2:5, ,2: b :3.5:1,3:c:2:7,4:a:2:7,");

            Assert.Equal(new[] { 2, 4, 3, 1 }, Array.ConvertAll(scores, s => s.ID));
            Assert.Equal("b", scores[0].Category);
            Assert.Equal(3.5m, scores[0].Weight);
        }

        [Fact]
        public void TextIdNormalizesWritesBackAndHashes()
        {
            // GetTextID trims the text and writes it back through ref, returns a 32-character hex
            // string, and sets a 16-byte id.
            string text = "  abc \t";
            byte[] id;
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.GetTextID(ref text, out id));
            Assert.Equal("abc", text);
            Assert.Equal(16, id.Length);

            // The input is verbatim, so the backslash sequences are literal characters. Runs of
            // spaces shrink to one, \t becomes a space, \n and \r\n both become CRLF, \" becomes a
            // quote and \\ a single backslash, and the ends are trimmed.
            text = @" a   b\tc\n\""q\""\\ x\r\ny ";
            Utils.GetTextID(ref text, out id);
            Assert.Equal("a b c\r\n\"q\"\\ x\r\ny", text);
        }

        [Fact]
        public void HexRoundTrips()
        {
            var bytes = new byte[] { 0x0a, 0xff, 0x00 };

            // Lowercase hex, two characters per byte, with zeros kept.
            Assert.Equal("0aff00", Utils.HexEncode(bytes));
            Assert.Equal(bytes, Utils.HexDecode("0aff00"));

            byte[] back;
            // ResIterUIBase has its own hex pair, which returns its bytes through an out
            // parameter; only the round trip is checked.
            ResIterUIBase.HexDecode(ResIterUIBase.HexEncode(bytes), out back);
            Assert.Equal(bytes, back);
        }

        [Fact]
        public void IntsRoundTripInsideTheArrayOnly()
        {
            var buf = new byte[6];
            // StoreInt writes four bytes at the offset, lowest byte first. 0x01020304 at offset 1
            // fills positions 1 to 4 with 4,3,2,1. Offset 3 would need positions 3 to 6 in a
            // 6-byte array, so both calls there throw.
            Utils.StoreInt(0x01020304, buf, 1);
            Assert.Equal(new byte[] { 0, 4, 3, 2, 1, 0 }, buf);
            Assert.Equal(0x01020304, Utils.RetrieveInt(buf, 1));
            Utils.StoreInt(-2, buf, 2);
            Assert.Equal(-2, Utils.RetrieveInt(buf, 2));

            Assert.Throws<Exception>(() => Utils.StoreInt(1, buf, 3));
            Assert.Throws<Exception>(() => Utils.RetrieveInt(buf, 3));
        }

        [Fact]
        public void ResItemIndexPrintsAndClones()
        {
            // ToString prints the resid hex, a colon and the contextId; a null resid prints
            // "null". Clone copies resid into a new array, so changing the copy leaves the
            // original alone, and it keeps score.
            var index = new ResItemIndex { resid = new byte[] { 0xab, 0x01 }, contextId = 5, score = 2 };
            var copy = index.Clone();
            copy.resid[0] = 0;

            Assert.Equal("ab01:5", index.ToString());
            Assert.Equal("0001:5", copy.ToString());
            Assert.Equal(2, copy.score);
            Assert.Equal("null", new ResItemIndex().ToString());
        }

        [Fact]
        public void MatchingBlocksSortByIndex()
        {
            var blocks = new[] { new MatchingBlock { Index = 10 }, new MatchingBlock { Index = 3 } };

            // Blocks sort by Index ascending.
            Array.Sort(blocks);

            Assert.Equal(3, blocks[0].Index);
        }
    }
}
