/*
 * Defines the transformer contract: each transformer reports its input and output data kind (text,
 * binary or not applicable), converts between string and byte forms through four Encode and four
 * Decode overloads that report success as a bool, and can record a DataRecord trace. IForwardChain
 * extends it with a direction, a wrapped transformer and an ordered trace list.
 */
using System.Collections.Generic;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    public enum ResDataDirection { Encoding = 0, Decoding, Noop}
    public enum ResIODataType { Text= 0, Binary, NA}

    public interface IResTransformer
    {
        string ID{get;}
        bool TraceOn { get; set; }
        DataRecord Result { get; }

        ResIODataType InType{ get; }
        ResIODataType OutType { get; }

        bool Encode(IKeyInfo key, string text, out string encoded);
        bool Encode(IKeyInfo key, string text, out byte[] encoded);
        bool Encode(IKeyInfo key, byte[] data, out string encoded);
        bool Encode(IKeyInfo key, byte[] data, out byte[] encoded);

        bool Decode(IKeyInfo key, string encoded, out string text);
        bool Decode(IKeyInfo key, byte[] encoded, out string text);
        bool Decode(IKeyInfo key, string encoded, out byte[] data);
        bool Decode(IKeyInfo key, byte[] encoded, out byte[] data);
    }

    public interface IKeyInfo
    {
    }

    public class DataRecord
    {
        public IResTransformer op;
    }

    public interface IForwardChain : IResTransformer
    {
        List<DataRecord> DataSequence { get; }

        ResDataDirection Direction { get;}
        IResTransformer Transformer { get; }

        IForwardChain ChangeType();              // might be need to change between direction
    }
}
