/*
 * Tests the encoding chains that the Chains helpers build. They check that encoding runs inner
 * links first, that a link must fit the type of the chain inside it, that decoding gives back what
 * was encoded, that a failing step ends in false and null, and that the trace has one record per
 * link.
 */
using System;
using GarreLix.Resources.Encoders;
using Xunit;

namespace GarreLix.Tests
{
    public class EncodingChainTests
    {
        [Fact]
        public void EncodesThroughTheLinksInnerFirst()
        {
            // The test reads the text chain by its results: "x" becomes "x!" in the inner link,
            // then "[x!]" in the outer link, and ID joins the link IDs inner first with "|".
            var chain = Chains.Text();
            string encoded;

            Assert.True(chain.Encode(null, "x", out encoded));
            Assert.Equal("[x!]", encoded);
            Assert.Equal("append|wrap", chain.ID);
        }

        [Fact]
        public void RefusesALinkWhoseInTypeDoesNotMatchTheInnerChain()
        {
            // The inner chain here is a Utf8Bytes link. The test expects a Brackets link on top of
            // it to be refused, both through the two-argument constructor and through the
            // Transformer setter.
            var inner = new EncodingChain<Utf8Bytes, ResChainEnd>(new Utf8Bytes());

            Assert.Throws<Exception>(() => new EncodingChain<Brackets, EncodingChain<Utf8Bytes, ResChainEnd>>(new Brackets(), inner));

            // The one-argument constructor takes only the inner chain, so the type check has to
            // run again when Transformer is assigned later.
            var chain = new EncodingChain<Brackets, EncodingChain<Utf8Bytes, ResChainEnd>>(inner);
            Assert.Throws<Exception>(() => chain.Transformer = new Brackets());
        }

        [Fact]
        public void DecodesBackWhatItEncoded()
        {
            var text = Chains.Text();
            string encoded, decoded;
            text.Encode(null, "hello", out encoded);
            Assert.True(text.Decode(null, encoded, out decoded));
            Assert.Equal("hello", decoded);

            var binary = Chains.Binary();
            byte[] data = { 1, 2, 250 }, bytes, back;
            Assert.True(binary.Encode(null, data, out bytes));
            // The exact encoded bytes are pinned here, so any change to the binary transformer's
            // output fails this line before the round trip is checked.
            Assert.Equal(new byte[] { 0x5C, 0x59, 0xA1 }, bytes);
            Assert.True(binary.Decode(null, bytes, out back));
            Assert.Equal(data, back);
        }

        [Fact]
        public void GivesFalseAndNullWhenAStepFails()
        {
            // Decoding runs the outer link first. So "x!" fails at the bracket step before the
            // inner link runs, and "[x]" passes that step and then fails at the mark step; both
            // end in the null-and-false branch.
            var chain = Chains.Text();
            string text;

            Assert.False(chain.Decode(null, "x!", out text));      // outer step: not wrapped
            Assert.Null(text);
            Assert.False(chain.Decode(null, "[x]", out text));     // inner step: no mark
            Assert.Null(text);

            byte[] data;
            Assert.False(Chains.Binary().Decode(null, new byte[] { 0 }, out data));
            Assert.Null(data);
        }

        [Fact]
        public void TraceListsOneRecordPerTransformerInnerFirst()
        {
            var chain = Chains.Text();
            // While tracing is off, DataSequence is empty.
            Assert.Empty(chain.DataSequence);

            // TraceOn is set only on the outer chain. Its setter passes the flag down through
            // next, so both links record, and the inner AppendMark comes first.
            chain.TraceOn = true;
            var seq = chain.DataSequence;
            Assert.Equal(2, seq.Count);
            Assert.IsType<AppendMark>(seq[0].op);
            Assert.Same(chain.Transformer, seq[1].op);

            chain.TraceOn = false;
            Assert.Empty(chain.DataSequence);
        }
    }
}
