/*
 * Terminating link for a transformer chain: it reports Noop direction, NA for both data kinds, an
 * ID of ".", no transformer and no trace, and throws on every Encode and Decode call.
 */
using System;
using System.Collections.Generic;

namespace GarreLix.Resources.Encoders
{
    public class ResChainEnd : IForwardChain
    {
        public string ID
        {
            get { return "."; }
        }

        public ResDataDirection Direction
        {
            get { return ResDataDirection.Noop; }
        }
        public ResIODataType InType
        {
            get { return ResIODataType.NA; }
        }
        public ResIODataType OutType
        {
            get { return ResIODataType.NA; }
        }

        public bool TraceOn
        {
            get { return false; }
            // Assignments are ignored, so tracing always reads as off.
            set { }
        }
        public DataRecord Result
        {
            get { return null; }
        }

        public List<DataRecord> DataSequence
        {
            // A new empty list is returned on each call, so a caller may add to it without
            // affecting later calls.
            get { return new List<DataRecord>(); }
        }

        public bool Encode(IKeyInfo key, string text, out string encoded)
        {
            // The terminator holds no transformer, so every Encode and Decode overload throws
            // instead of returning false.
            throw new Exception("Invalid operation...");
        }

        public bool Encode(IKeyInfo key, string text, out byte[] encoded)
        {
            throw new Exception("Invalid operation...");
        }

        public bool Encode(IKeyInfo key, byte[] data, out string encoded)
        {
            throw new Exception("Invalid operation...");
        }

        public bool Encode(IKeyInfo key, byte[] data, out byte[] encoded)
        {
            throw new Exception("Invalid operation...");
        }

        public bool Decode(IKeyInfo key, string encoded, out string text)
        {
            throw new Exception("Invalid operation...");
        }

        public bool Decode(IKeyInfo key, byte[] encoded, out string text)
        {
            throw new Exception("Invalid operation...");
        }

        public bool Decode(IKeyInfo key, string encoded, out byte[] data)
        {
            throw new Exception("Invalid operation...");
        }

        public bool Decode(IKeyInfo key, byte[] encoded, out byte[] data)
        {
            throw new Exception("Invalid operation...");
        }

        public IResTransformer Transformer
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns null, so there is no counterpart link to switch to.
        /// </summary>
        public IForwardChain ChangeType()
        {
            return null;
        }
    }
}
