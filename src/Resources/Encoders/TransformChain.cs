/*
 * The base of the transformer chains. A chain holds one transformer and the inner chain in next;
 * encoding runs the inner chain first, decoding runs it last. The base traces and decodes for
 * every chain, and leaves the direction, the links and the encoding to the derived class.
 */
using System.Collections.Generic;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// T must be a class with a parameterless constructor that implements IResTransformer; C is the
    /// type of the inner chain held in next.
    /// </summary>
    public abstract class TransformChain<T, C> : IForwardChain
        where T : class, IResTransformer, new()
        where C : class, IForwardChain
    {
        public abstract ResDataDirection Direction { get; }
        public abstract string ID { get; }
        public abstract IResTransformer Transformer { get; set; }
        /// <summary>
        /// The inner chain. When it is null, this link is the last one, and each Decode overload
        /// then returns its own transformer's result directly.
        /// </summary>
        protected abstract C next { get; set; }
        public abstract List<DataRecord> DataSequence { get; }
        public abstract DataRecord Result { get; }
        public abstract ResIODataType InType { get; }
        public abstract ResIODataType OutType { get; }

        /// <summary>
        /// Reading gives only this link's flag. Setting it walks down next, link by link, so every
        /// link in the chain ends up with the same flag.
        /// </summary>
        public bool TraceOn
        {
            get { return Transformer.TraceOn; }
            set
            {
                Transformer.TraceOn = value;
                if (next != null)
                    next.TraceOn = value;
            }
        }

        /// <summary>
        /// Derived classes give all four combinations of string and byte[] input and output. The
        /// inner chain runs first, so the outer transformer sees what the inner one produced.
        /// </summary>
        public abstract bool Encode(IKeyInfo key, string text, out string encoded);
        public abstract bool Encode(IKeyInfo key, string text, out byte[] encoded);
        public abstract bool Encode(IKeyInfo key, byte[] data, out string encoded);
        public abstract bool Encode(IKeyInfo key, byte[] data, out byte[] encoded);

        // Transformer decodes first, into its InType; next decodes what it gave.
        public bool Decode(IKeyInfo key, string encoded, out string text)
        {
            // Both the return value and the out value come straight from the transformer, so a
            // failing last link gives false without passing through the null branch below.
            if (next == null)
                return Transformer.Decode(key, encoded, out text);

            string s;
            byte[] buf;
            // InType chooses which intermediate form the transformer decodes into. Because of &&,
            // Decode is called only for the matching type, and a failed Text decode skips the
            // Binary check, since InType cannot be both.
            if (Transformer.InType == ResIODataType.Text && Transformer.Decode(key, encoded, out s))
                return next.Decode(key, s, out text);
            if (Transformer.InType == ResIODataType.Binary && Transformer.Decode(key, encoded, out buf))
                return next.Decode(key, buf, out text);

            // Reached when this link's decode fails or its InType is neither Text nor Binary. A
            // failure at any depth therefore reaches the caller as false with a null output.
            text = null;
            return false;
        }

        /// <summary>
        /// Same dispatch as the string overload above; only the type of the encoded input differs.
        /// </summary>
        public bool Decode(IKeyInfo key, byte[] encoded, out string text)
        {
            if (next == null)
                return Transformer.Decode(key, encoded, out text);

            string s;
            byte[] buf;
            if (Transformer.InType == ResIODataType.Text && Transformer.Decode(key, encoded, out s))
                return next.Decode(key, s, out text);
            if (Transformer.InType == ResIODataType.Binary && Transformer.Decode(key, encoded, out buf))
                return next.Decode(key, buf, out text);

            text = null;
            return false;
        }

        /// <summary>
        /// Same dispatch, ending in bytes; the inner chain picks whichever of its own overloads
        /// fits the intermediate form.
        /// </summary>
        public bool Decode(IKeyInfo key, string encoded, out byte[] data)
        {
            if (next == null)
                return Transformer.Decode(key, encoded, out data);

            string s;
            byte[] buf;
            if (Transformer.InType == ResIODataType.Text && Transformer.Decode(key, encoded, out s))
                return next.Decode(key, s, out data);
            if (Transformer.InType == ResIODataType.Binary && Transformer.Decode(key, encoded, out buf))
                return next.Decode(key, buf, out data);

            data = null;
            return false;
        }

        /// <summary>
        /// Same dispatch for byte input and byte output.
        /// </summary>
        public bool Decode(IKeyInfo key, byte[] encoded, out byte[] data)
        {
            if (next == null)
                return Transformer.Decode(key, encoded, out data);

            string s;
            byte[] buf;
            if (Transformer.InType == ResIODataType.Text && Transformer.Decode(key, encoded, out s))
                return next.Decode(key, s, out data);
            if (Transformer.InType == ResIODataType.Binary && Transformer.Decode(key, encoded, out buf))
                return next.Decode(key, buf, out data);

            data = null;
            return false;
        }

        public IForwardChain ChangeType()
        {
            return null;
        }
    }
}
