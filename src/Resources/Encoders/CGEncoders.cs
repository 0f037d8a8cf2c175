/*
 * Four abstract bases for IResTransformer, one for each pairing of Text and Binary as input and
 * output type. Each implements all eight Encode and Decode overloads. Exactly one Encode and one
 * Decode are left abstract for the subclass, and the other six throw with the concrete type name,
 * so a caller must pick the overload that matches InType and OutType. All four share the same
 * tracing logic: setting TraceOn creates a DataRecord that points back at the transformer, Result
 * exposes it, and clearing TraceOn discards it.
 */
using System;
using System.Security.Cryptography;
using GarreLix.Code.Globalization;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Encoders
{
	/// <summary>
	/// InType and OutType are both Text, so subclasses supply ID and the string-to-string Encode
	/// and Decode; every other overload throws.
	/// </summary>
	public abstract class TTResTransformer:IResTransformer
	{
		/// <summary>
		/// Its null state is what TraceOn reports, and it is protected so subclasses can reach the
		/// record.
		/// </summary>
		protected DataRecord _result=null;

		public abstract string ID { get; }
		public ResIODataType InType { get { return ResIODataType.Text; } }
		public ResIODataType OutType { get { return ResIODataType.Text; } }

		public bool TraceOn
		{
			get { return _result!=null; }
			// Setting true always replaces any earlier record with a fresh one whose op is this
			// instance, so earlier trace data is lost; setting false drops it, and Result then
			// returns null.
			set
			{
				if(value)
				{
					_result=new DataRecord();
					_result.op=this;
				}
				else _result=null;
			}
		}
		/// <summary>
		/// Returns the live record rather than a copy, so anything written into it stays visible to
		/// whoever holds the reference until TraceOn is reset.
		/// </summary>
		public DataRecord Result { get { return _result; } }

		/// <summary>
		/// This overload is outside this class's abstract shape: it throws a plain Exception
		/// instead of returning false, so a failure here means the wrong overload was called, not
		/// that encoding failed.
		/// </summary>
		public bool Encode(IKeyInfo key,byte[] data, out byte[] encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,string text, out byte[] encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,byte[] data, out string encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Encode(IKeyInfo key,string text, out string encoded);
		public bool Decode(IKeyInfo key,byte[] encoded, out byte[] data)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,string encoded, out byte[] data)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,byte[] encoded, out string text)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Decode(IKeyInfo key,string encoded, out string text);
	}
	/// <summary>
	/// InType is Text and OutType is Binary, so subclasses implement the string-to-byte[] Encode
	/// and the string-to-byte[] Decode.
	/// </summary>
	public abstract class TBResTransformer:IResTransformer
	{
		protected DataRecord _result=null;

		public abstract string ID { get; }
		public ResIODataType InType { get { return ResIODataType.Text; } }
		public ResIODataType OutType { get { return ResIODataType.Binary; } }

		public bool TraceOn
		{
			get { return _result!=null; }
			set
			{
				if(value)
				{
					_result=new DataRecord();
					_result.op=this;
				}
				else _result=null;
			}
		}
		public DataRecord Result { get { return _result; } }

		public abstract bool Encode(IKeyInfo key,string text, out byte[] encoded);
		public bool Encode(IKeyInfo key,string text, out string encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,byte[] data, out string encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,byte[] data, out byte[] encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Decode(IKeyInfo key,string encoded, out byte[] data);
		public bool Decode(IKeyInfo key,string encoded, out string text)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,byte[] encoded, out string text)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,byte[] encoded, out byte[] data)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
	}
	/// <summary>
	/// InType is Binary and OutType is Text, so subclasses implement the byte[]-to-string Encode
	/// and Decode; all other overloads throw.
	/// </summary>
	public abstract class BTResTransformer:IResTransformer
	{
		protected DataRecord _result=null;

		public abstract string ID { get; }
		public ResIODataType InType { get { return ResIODataType.Binary; } }
		public ResIODataType OutType { get { return ResIODataType.Text; } }

		public bool TraceOn
		{
			get { return _result!=null; }
			set
			{
				if(value)
				{
					_result=new DataRecord();
					_result.op=this;
				}
				else _result=null;
			}
		}
		public DataRecord Result { get { return _result; } }

		public bool Encode(IKeyInfo key,string text, out string encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,string text, out byte[] encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,byte[] data, out byte[] encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Encode(IKeyInfo key,byte[] data, out string encoded);
		public bool Decode(IKeyInfo key,string encoded, out string text)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,string encoded, out byte[] data)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,byte[] encoded, out byte[] data)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Decode(IKeyInfo key,byte[] encoded, out string text);
	}
	/// <summary>
	/// Binary on both sides, so subclasses implement only the byte[]-to-byte[] Encode and Decode.
	/// </summary>
	public abstract class BBResTransformer:IResTransformer
	{
		protected DataRecord _result=null;

		public abstract string ID { get; }
		public ResIODataType InType { get { return ResIODataType.Binary; } }
		public ResIODataType OutType { get { return ResIODataType.Binary; } }

		public bool TraceOn
		{
			get { return _result!=null; }
			set
			{
				if(value)
				{
					_result=new DataRecord();
					_result.op=this;
				}
				else _result=null;
			}
		}
		public DataRecord Result { get { return _result; } }

		public bool Encode(IKeyInfo key,string text, out string encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,string text, out byte[] encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Encode(IKeyInfo key,byte[] data, out string encoded)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Encode(IKeyInfo key,byte[] data, out byte[] encoded);
		public bool Decode(IKeyInfo key,string encoded, out string text)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,byte[] encoded, out string text)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public bool Decode(IKeyInfo key,string encoded, out byte[] data)
		{ throw new Exception("The present method is not for this type: "+GetType().FullName); }
		public abstract bool Decode(IKeyInfo key,byte[] encoded, out byte[] data);
	}
}
