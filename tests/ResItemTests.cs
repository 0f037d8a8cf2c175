/*
 * Checks ResStrItem and ResBinItem with encoding chains: RawText and RawData hold the encoded
 * form, while Text and Data decode. The tests also cover encoder and decoder matching, resetting,
 * change tracking, picking a changed contender, sort orders, MetaClone and Preferred.
 */
using System;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
    public class ResItemTests
    {
        /// <summary>
        /// Encoder and Decoder are set before Text, so the text is encoded as it is stored.
        /// </summary>
        static ResStrItem EncodedText(string text)
        {
            var chain = Chains.Text();
            var item = new ResStrItem { Encoder = chain, Decoder = chain };
            item.Text = text;
            return item;
        }

        [Fact]
        public void TextItemStoresEncodedAndReadsDecoded()
        {
            var item = EncodedText("hello");

            // EncodingSeq matches the chain's ID.
            Assert.Equal("[hello!]", item.RawText);
            Assert.Equal("hello", item.Text);
            Assert.Equal("append|wrap", item.EncodingSeq);
        }

        [Fact]
        public void FirstEncoderEncodesTheTextAlreadyThere()
        {
            var item = new ResStrItem();
            item.Text = "plain";
            // Assigning the first Encoder after Text encodes the text already there.
            item.Encoder = Chains.Text();

            Assert.Equal("[plain!]", item.RawText);
        }

        [Fact]
        public void RefusesADecoderOrSequenceOfAnotherEncoding()
        {
            var item = new ResStrItem { Encoder = Chains.Text() };
            var other = new EncodingChain<AppendMark, EncodingChain<Brackets, ResChainEnd>>(
                new AppendMark(), new EncodingChain<Brackets, ResChainEnd>(new Brackets()));

            // The other chain has the same two transformers in the opposite order, so its ID is
            // "wrap|append" and not "append|wrap". Both the Decoder setter and the EncodingSeq
            // setter refuse it.
            Assert.Throws<Exception>(() => item.Decoder = other);
            Assert.Throws<Exception>(() => item.EncodingSeq = "wrap|append");
        }

        [Fact]
        public void ResetEncodingsLeavesClearText()
        {
            var item = EncodedText("hello");
            // ResetEncodings leaves the decoded text in RawText and drops both chains.
            item.ResetEncodings();

            Assert.Equal("hello", item.RawText);
            Assert.Null(item.Encoder);
            Assert.Null(item.Decoder);
        }

        [Fact]
        public void RawTextMarksModifiedOnlyOnChange()
        {
            var item = new ResStrItem();
            // After InitText, Modified is false, and assigning the same RawText keeps it false;
            // only a different value sets it.
            item.InitText("same");

            item.RawText = "same";
            Assert.False(item.Modified);
            item.RawText = "sane";
            Assert.True(item.Modified);
            Assert.Equal("sane", item.RawText);
        }

        [Fact]
        public void IsModifiedGivesTheItemOrItsChangedContender()
        {
            var item = new ResStrItem { ID = "res", LocID = 3, ProjectID = 9 };
            // An item that is itself modified reports itself as the changed item.
            item.Modified = true;
            ResStrItem changed;
            Assert.True(item.IsModified(out changed));
            Assert.Same(item, changed);

            var chain = Chains.Text();
            var kept = new ResOptStrItem();
            var edited = new ResOptStrItem { Encoder = chain, Decoder = chain, Note = "why" };
            edited.Text = "alt";
            // The parent is unmodified, and only the contender whose Text was set counts as
            // changed. The result is a new item with the parent's ID, LocID and ProjectID and the
            // contender's Note, and its RawText is the plain "alt".
            var parent = new ResStrItem { ID = "res", LocID = 3, ProjectID = 9, Contenders = new[] { kept, edited } };

            Assert.True(parent.IsModified(out changed));
            Assert.NotSame(parent, changed);
            Assert.Equal("res", changed.ID);
            Assert.Equal(3, changed.LocID);
            Assert.Equal(9, changed.ProjectID);
            Assert.Equal("alt", changed.RawText);
            Assert.Equal("why", changed.Note);

            // With no changed contender, IsModified gives false and a null item.
            Assert.False(new ResStrItem { Contenders = new[] { kept } }.IsModified(out changed));
            Assert.Null(changed);
        }

        [Fact]
        public void TextItemsSortSeedsFirstThenIdLocIdText()
        {
            // Seeds sort first even with ID "z". The rest sort by ID, then LocID, then Text: a2x
            // before a2y.
            var seed = new ResStrItem { ID = "z", Seed = true };
            var b = new ResStrItem { ID = "b" };
            var a1 = new ResStrItem { ID = "a", LocID = 1 };
            var a2y = new ResStrItem { ID = "a", LocID = 2 };
            a2y.Text = "y";
            var a2x = new ResStrItem { ID = "a", LocID = 2 };
            a2x.Text = "x";
            var items = new[] { b, a2y, seed, a2x, a1 };

            Array.Sort(items);

            Assert.Equal(new[] { seed, a1, a2x, a2y, b }, items);
        }

        [Fact]
        public void MetaCloneCopiesTheMetadata()
        {
            // ID, LocID and Culture are copied. Editable false shows up as Update false, Note
            // comes back empty, and MetaClone(true) gives LocID 0.
            var item = new ResStrItem { ID = "res", LocID = 5, Culture = "de", Editable = false, Note = "local" };

            var copy = item.MetaClone();
            Assert.Equal("res", copy.ID);
            Assert.Equal(5, copy.LocID);
            Assert.Equal("de", copy.Culture);
            Assert.False(copy.Update);
            Assert.Equal("", copy.Note);

            Assert.Equal(0, item.MetaClone(true).LocID);
        }

        [Fact]
        public void BinaryItemStoresEncodedAndReadsDecoded()
        {
            // A one-link byte chain: RawData holds the transformed bytes and Data gives the input
            // back; ResetEncodings leaves the plain bytes in RawData.
            var chain = new EncodingChain<XorBytes, ResChainEnd>(new XorBytes());
            var item = new ResBinItem { Encoder = chain, Decoder = chain };
            item.Data = new byte[] { 1, 2 };

            Assert.Equal(new byte[] { 0x5B, 0x58 }, item.RawData);
            Assert.Equal(new byte[] { 1, 2 }, item.Data);

            item.ResetEncodings();
            Assert.Equal(new byte[] { 1, 2 }, item.RawData);
            Assert.Null(item.Decoder);
        }

        [Fact]
        public void RawDataMarksModifiedOnlyOnChange()
        {
            var item = new ResBinItem();
            // The bytes are compared by content: a new array with the same value leaves Modified
            // false.
            item.InitData(new byte[] { 7 });

            item.RawData = new byte[] { 7 };
            Assert.False(item.Modified);
            item.RawData = new byte[] { 8 };
            Assert.True(item.Modified);
        }

        [Fact]
        public void BinaryIsModifiedGivesTheChangedContender()
        {
            var edited = new ResOptBinItem();
            edited.Data = new byte[] { 9 };
            // Same contender rule as for text: the changed item takes the parent's ID and LocID
            // and the contender's data.
            var parent = new ResBinItem { ID = "img", LocID = 2, Contenders = new[] { new ResOptBinItem(), edited } };
            ResBinItem changed;

            Assert.True(parent.IsModified(out changed));
            Assert.Equal("img", changed.ID);
            Assert.Equal(2, changed.LocID);
            Assert.Equal(new byte[] { 9 }, changed.Data);
        }

        [Fact]
        public void ContendersSortHighestScoreFirst()
        {
            // Both option types sort by Score, highest first.
            var texts = new[] { new ResOptStrItem { Score = 1 }, new ResOptStrItem { Score = 3 }, new ResOptStrItem { Score = 2 } };
            Array.Sort(texts);
            Assert.Equal(new decimal[] { 3, 2, 1 }, Array.ConvertAll(texts, t => t.Score));

            var data = new[] { new ResOptBinItem { Score = 1 }, new ResOptBinItem { Score = 3 }, new ResOptBinItem { Score = 2 } };
            Array.Sort(data);
            Assert.Equal(new decimal[] { 3, 2, 1 }, Array.ConvertAll(data, d => d.Score));
        }

        [Fact]
        public void OnlyOptionsKeepPreferred()
        {
            // Setting Preferred holds only on an option; on a ResStrItem it still reads false.
            var option = new ResOptStrItem { Preferred = true };
            var item = new ResStrItem { Preferred = true };

            Assert.True(option.Preferred);
            Assert.False(item.Preferred);
        }
    }
}
