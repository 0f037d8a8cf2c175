/*
 * Builds an encoding pipeline as a linked chain: each EncodingChain link wraps one transformer of
 * type T and, optionally, an inner link of type C that runs first. An Encode call recurses to the
 * innermost link; then each link, on the way back out, takes the inner link's output in the kind
 * its own transformer accepts (text or binary) and applies its transformer to it, so data flows
 * from the tail outward to the head. The two-argument constructor and the Transformer and next
 * setters reject pairings whose output and input kinds differ, and inner links whose direction is
 * not Encoding. IDs and trace records are assembled in the same tail-to-head order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    public class EncodingChain<T, C> : TransformChain<T, C>
        where T : class, IResTransformer, new()
        where C : class, IForwardChain
    {
        /// <summary>
        /// Stays null when a link is built with the parameterless or C-only constructor; ID, Encode
        /// and InType dereference it, so Transformer must be assigned before they are used.
        /// </summary>
        protected T _transf;

        public override ResDataDirection Direction
        {
            get { return ResDataDirection.Encoding; }
        }
        private C _next=null;

        public EncodingChain()
        {
        }

        public EncodingChain(T e)
        {
            _transf = e;
        }

        public EncodingChain(C c)
        {
            next = c;
        }

        /// <summary>
        /// c.Transformer.OutType is compared here; the next setter then checks c.OutType as well
        /// and also requires c to report Encoding direction.
        /// </summary>
        public EncodingChain(T e, C c)
        {
            _transf = e;
            if (_transf.InType != c.Transformer.OutType)
                throw new Exception("The current chain: <" + c.GetType().FullName
                    + "> is incompatible with the transformer: " + e.GetType().FullName + ">");

            next = c;
        }

        public override string ID
        {
            // Built tail first: a link whose transformer ID is Y over an inner link with ID X
            // yields "X|Y", and an outer link with Z over that yields "X|Y|Z"; with no inner link
            // it is just the transformer's ID.
            get 
            {
                string s = "";
                if (next != null) 
                    s = next.ID + "|";

                return s + _transf.ID; 
            }
        }

        /// <summary>
        /// The switch is on this link's transformer input kind, not on the caller's forms: for Text
        /// the inner link encodes into a string, for Binary into bytes, and _transf then encodes
        /// that intermediate into the requested output. An inner failure returns false with encoded
        /// set to null before _transf runs, and an input kind of NA also returns false. Example: a
        /// Text-to-Binary link over a Text-to-Text link first gets a string from the inner link,
        /// then passes it through its own transformer.
        /// </summary>
        public override bool Encode(IKeyInfo key, string text, out string encoded)
        {
            if (next != null)
            {
                switch(_transf.InType )
                {
                    case ResIODataType.Text:
                        bool ret = next.Encode(key, text, out text);
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, text, out encoded);

                    case ResIODataType.Binary:
                        byte[] buf;
                        ret = next.Encode(key, text, out buf );
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, buf, out encoded);

                    default:
                        encoded = null;
                        return false;
                }
            }
            else
                return _transf.Encode(key, text, out encoded);
        }

        /// <summary>
        /// Same routing as the string-to-string overload; only the output form requested from
        /// _transf differs.
        /// </summary>
        public override bool Encode(IKeyInfo key, string text, out byte[] encoded)
        {
            if (next != null)
            {
                switch (_transf.InType)
                {
                    case ResIODataType.Text:
                        bool ret = next.Encode(key, text, out text);
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, text, out encoded);

                    case ResIODataType.Binary:
                        byte[] buf;
                        ret = next.Encode(key, text, out buf);
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, buf, out encoded);

                    default:
                        encoded = null;
                        return false;
                }
            }
            else
                return _transf.Encode(key, text, out encoded);
        }

        /// <summary>
        /// Same routing with byte input; in the Binary case the data variable is reused to hold the
        /// inner link's output before _transf sees it.
        /// </summary>
        public override bool Encode(IKeyInfo key, byte[] data, out string encoded)
        {
            if (next != null)
            {
                switch (_transf.InType)
                {
                    case ResIODataType.Text:
                        string text;
                        bool ret= next.Encode(key, data, out text);
                        if( !ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, text, out encoded);

                    case ResIODataType.Binary:
                        ret= next.Encode(key, data, out data );
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, data, out encoded);

                    default:
                        encoded = null;
                        return false;
                }
            }
            else
                return _transf.Encode(key, data, out encoded);
 
        }

        /// <summary>
        /// Same routing with byte input and byte output.
        /// </summary>
        public override bool Encode(IKeyInfo key, byte[] data, out byte[] encoded)
        {
            if (next != null)
            {
                switch (_transf.InType)
                {
                    case ResIODataType.Text:
                        string text;
                        bool ret = next.Encode(key, data, out text);
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, text, out encoded);
                
                    case ResIODataType.Binary:
                        ret = next.Encode(key, data, out data);
                        if (!ret)
                        {
                            encoded = null;
                            return false;
                        }

                        return _transf.Encode(key, data, out encoded);
  
                    default:
                        encoded = null;
                        return false;
                }
            }
            else
                return _transf.Encode(key, data, out encoded);
        }   

        /// <summary>
        /// The cast uses as, so assigning a transformer that is not a T stores null. The second
        /// check runs only for Decoding direction, which this class never reports, so it can apply
        /// only in a subclass that overrides Direction.
        /// </summary>
        public override IResTransformer Transformer
        {
            get { return _transf; }
            set 
            { 
                _transf= value as T; 
                
                if (next != null)
                {   
                    if( _transf.InType != next.OutType )
                        throw new Exception("The current type: <" + value.GetType().FullName 
                            + "> is incompatible with the existing chain: " + next.GetType() + ">" );

                    if( Direction == ResDataDirection.Decoding && _transf.OutType != next.Transformer.InType )
                        throw new Exception("The current type: <" + value.GetType().FullName 
                            + "> is incompatible with the existing chain: " + next.GetType().FullName + ">" );
                }
            }
        }

        /// <summary>
        /// Null clears the inner link with no checks. A non-null link must produce the kind this
        /// transformer accepts (checked only once _transf is set) and must share this chain's
        /// Direction, so a ResChainEnd, which reports Noop, cannot be attached as an inner link.
        /// </summary>
        protected override C next
        {
            get { return _next; }
            set
            {
                if (value != null)
                {
                    if( _transf != null && _transf.InType != value.OutType)
                        throw new Exception("The current chain: <" + value.GetType().FullName +  
                            "> is incompatible with the existing transformer: " + _transf.GetType().FullName + ">" );
                    if (value.Direction != Direction)
                        throw new Exception("The current chain: <" + GetType().FullName 
                            + "> is incompatible with the extension: " + value.GetType().FullName + ">" );
                }
                    _next = value;
            }
        }

        /// <summary>
        /// Tracing is decided by this link's transformer alone: with TraceOn false the list is
        /// empty even if inner links trace. With it on, the inner link's records come first and
        /// this link's Result last, giving tail-to-head order.
        /// </summary>
        public override List<DataRecord> DataSequence
        {
            get 
            { 
                if( _transf.TraceOn ) 
                {
                    List<DataRecord> res = new List<DataRecord>();
                    if( _next != null )
                        res.AddRange(_next.DataSequence);

                    res.Add(_transf.Result);
                    return res;
                }
                else
                    return new List<DataRecord>();
            }
        }

        /// <summary>
        /// A link has no record of its own; per-step records are gathered through DataSequence.
        /// </summary>
        public override DataRecord Result
        {
            get { return null; }
        }

        /// <summary>
        /// Data enters at the innermost link, so the chain's input kind is the tail's, while
        /// OutType is the head transformer's output kind.
        /// </summary>
        public override ResIODataType InType
        {
            get
            {
                if (next == null)
                    return _transf.InType;
                else
                    return next.InType;
            }
        }

        public override ResIODataType OutType
        {
            get { return _transf.OutType; }
        }
    }
}
