/*
 * Stores the text of its argument in a ResStrItem whose Encoder and Decoder is a two-link chain
 * of a small transformer of its own, and prints the stored (encoded) and the read (decoded) text.
 */
using System;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;

namespace GarreLix.Example
{
    // Shifts each character one code point up to encode, and back down to decode.
    public class ShiftTransformer : TTResTransformer
    {
        public override string ID
        {
            get { return "shift"; }
        }

        public override bool Encode(IKeyInfo key, string text, out string encoded)
        {
            encoded = Shift(text, 1);
            return true;
        }

        public override bool Decode(IKeyInfo key, string encoded, out string text)
        {
            text = Shift(encoded, -1);
            return true;
        }

        static string Shift(string text, int by)
        {
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)(chars[i] + by);
            return new string(chars);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono Example.exe <text>");
                return 1;
            }

            var chain = new EncodingChain<ShiftTransformer, EncodingChain<ShiftTransformer, ResChainEnd>>(
                new ShiftTransformer(), new EncodingChain<ShiftTransformer, ResChainEnd>(new ShiftTransformer()));
            var item = new ResStrItem();
            item.Encoder = chain;
            item.Decoder = chain;
            item.Text = args[0];

            Console.WriteLine("RawText: " + item.RawText);
            Console.WriteLine("Text:    " + item.Text);
            return 0;
        }
    }
}
