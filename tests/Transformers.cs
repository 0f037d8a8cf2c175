/*
 * Supplies test transformers of three shapes and two chains built from them. AppendMark and
 * Brackets map strings to strings, Utf8Bytes maps strings to bytes, and XorBytes and AddOne map
 * bytes to bytes. Every Encode and Decode reports success through its bool result and hands back
 * the value through an out parameter. Chains nests them, each EncodingChain taking an outer
 * transformer and the inner chain, with ResChainEnd closing the nesting.
 */
using System.Text;
using GarreLix.Resources.Encoders;

namespace GarreLix.Tests
{
    // Small transformers of the caller's part, as the program that uses the library writes them.

    // Appends "!"; decoding fails on text that does not end in it.
    public class AppendMark : TTResTransformer
    {
        /// <summary>
        /// The five IDs here are all different.
        /// </summary>
        public override string ID { get { return "append"; } }

        public override bool Encode(IKeyInfo key, string text, out string encoded)
        {
            encoded = text + "!";
            return true;
        }

        public override bool Decode(IKeyInfo key, string encoded, out string text)
        {
            // "abc!" gives "abc"; "abc" gives null and false.
            text = encoded.EndsWith("!") ? encoded.Substring(0, encoded.Length - 1) : null;
            return text != null;
        }
    }

    // Wraps in brackets; decoding fails on text that is not wrapped.
    public class Brackets : TTResTransformer
    {
        public override string ID { get { return "wrap"; } }

        public override bool Encode(IKeyInfo key, string text, out string encoded)
        {
            encoded = "[" + text + "]";
            return true;
        }

        public override bool Decode(IKeyInfo key, string encoded, out string text)
        {
            bool wrapped = encoded.StartsWith("[") && encoded.EndsWith("]");
            // "[ab]" gives "ab"; text lacking either bracket gives null and false.
            text = wrapped ? encoded.Substring(1, encoded.Length - 2) : null;
            return wrapped;
        }
    }

    public class Utf8Bytes : TBResTransformer
    {
        public override string ID { get { return "utf8"; } }

        public override bool Encode(IKeyInfo key, string text, out byte[] encoded)
        {
            encoded = Encoding.UTF8.GetBytes(text);
            return true;
        }

        public override bool Decode(IKeyInfo key, string encoded, out byte[] data)
        {
            // Decode turns its string into UTF-8 bytes just as Encode does, so "A" gives the
            // single byte 0x41 either way.
            data = Encoding.UTF8.GetBytes(encoded);
            return true;
        }
    }

    public class XorBytes : BBResTransformer
    {
        public override string ID { get { return "xor"; } }

        public override bool Encode(IKeyInfo key, byte[] data, out byte[] encoded)
        {
            encoded = Xor(data);
            return true;
        }

        public override bool Decode(IKeyInfo key, byte[] encoded, out byte[] data)
        {
            data = Xor(encoded);
            return true;
        }

        /// <summary>
        /// XOR with one constant undoes itself, so Encode and Decode share this helper, which fills
        /// a new array: 0x41 becomes 0x1B and 0x1B becomes 0x41 again.
        /// </summary>
        static byte[] Xor(byte[] data)
        {
            byte[] res = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
                res[i] = (byte)(data[i] ^ 0x5A);
            return res;
        }
    }

    // Adds one to each byte; decoding fails on a zero byte, which no encoding gives.
    public class AddOne : BBResTransformer
    {
        public override string ID { get { return "add"; } }

        public override bool Encode(IKeyInfo key, byte[] data, out byte[] encoded)
        {
            encoded = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
                encoded[i] = (byte)(data[i] + 1);
            return true;
        }

        public override bool Decode(IKeyInfo key, byte[] encoded, out byte[] data)
        {
            data = null;
            // Checks for any zero byte first, so data stays null when decoding fails.
            if (System.Array.IndexOf(encoded, (byte)0) != -1)
                return false;
            data = new byte[encoded.Length];
            for (int i = 0; i < encoded.Length; i++)
                data[i] = (byte)(encoded[i] - 1);
            return true;
        }
    }

    public static class Chains
    {
        // "append" inside, "wrap" outside: text between the links.
        public static EncodingChain<Brackets, EncodingChain<AppendMark, ResChainEnd>> Text()
        {
            // Built to match the type: Brackets with an inner chain that holds AppendMark and ends
            // in ResChainEnd.
            return new EncodingChain<Brackets, EncodingChain<AppendMark, ResChainEnd>>(
                new Brackets(), new EncodingChain<AppendMark, ResChainEnd>(new AppendMark()));
        }

        // "xor" inside, "add" outside: binary between the links.
        public static EncodingChain<AddOne, EncodingChain<XorBytes, ResChainEnd>> Binary()
        {
            // AddOne with an inner chain that holds XorBytes and ends in ResChainEnd; any zero
            // byte given to AddOne.Decode makes it fail.
            return new EncodingChain<AddOne, EncodingChain<XorBytes, ResChainEnd>>(
                new AddOne(), new EncodingChain<XorBytes, ResChainEnd>(new XorBytes()));
        }
    }
}
