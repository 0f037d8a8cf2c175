/*
 * Defines the alternative, vote-ranked translations offered for a resource item. The abstract base
 * adds score ordering and a stored Preferred flag. ResOptStrItem adds the same text storage and
 * encoding behaviour that ResStrItemBase has.
 */
using System;

using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public abstract class ResOptItemBase: ResItemBase, IComparable
	{
		#region IComparable Members
		/// <summary>
		/// Expects a ResOptItemBase and sorts by descending Score. With this at 3 and obj at 5 it
		/// returns 1, so higher-scored options come first.
		/// </summary>
		public int CompareTo(object obj)
		{	ResOptItemBase its = obj as ResOptItemBase;
			if( its.Score > Score )
				return 1;
			else if( its.Score < Score )
				return -1;
			return 0;
		}

		#endregion

		/// <summary>
		/// Gives Preferred real storage, which the base class lacks.
		/// </summary>
		protected override bool pref
		{
			get
			{	return _pref;
			}
			set
			{	_pref=value;
			}
		}

		private bool _pref = false;

	}

	[Serializable]
	public class ResOptStrItem: ResOptItemBase
	{
		#region Encoding Property related

		/// This is what the Encoder setter does, except it makes
		/// sure encode whatever data is already there once the new
		/// chain is assigned.

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public override IForwardChain Encoder 
		{
			get
			{
				return base.Encoder;
			}
			
			// When the first encoder is attached (a mismatched one throws before the text changes),
			// existing plain text is encoded in place. On failure it is replaced by the failure message.
			set
			{
				string enctext;
				if(value != null && Encoder == null && !String.IsNullOrEmpty(_text))
				{
					base.Encoder = value;
					if(!value.Encode(AccessKey, _text, out enctext)) _text = "Text encoding failed ... ";
					else _text = enctext;
				}

				base.Encoder = value;
			}
		}
		#endregion

		public string _text="";
		/// <summary>
		/// Text of the stored string.
		/// </summary>
		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public string RawText
		{
			get
			{	LastAccess=DateTime.UtcNow;
				return _text;			
			}
			// Marks Modified on any difference, or when exactly one side is null, and stores the
			// value only while Modified is true.
			set
			{	if(_text != null && value != null)
				{
					if(_text.Length != value.Length)
						Modified=true;
					else for(int i=0;i<_text.Length;i++)
					{	if(_text[i] != value[i])
						{
							Modified=true;
							break;
						}
					}	
				}else if(_text != null || value != null)
					Modified=true;

				if(Modified) _text = value;
			}
		}					   		

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public string Text
		{
			get
			{
				string dectext;

				// Falls back to the stored text when there is no decoder, the text is empty, or
				// decoding fails.
				if(Decoder == null || String.IsNullOrEmpty(RawText))
					return RawText;

				if(Decoder.Decode(AccessKey, RawText, out dectext))
					return dectext;
				else return RawText;
			}
			set
			{	string enctext;
				if(Encoder == null || String.IsNullOrEmpty(value))
				{
					RawText=value;
				}else
				{	if(!Encoder.Encode(AccessKey, value, out enctext))
						RawText="Text encoding failed ... ";
					else RawText = enctext;
				}
			}
		}		

		public override string ContentType
		{
			get
			{
				return _ctype;
			}
			// Unlike ResStrItemBase, this setter never sets ContentTypeChanged.
			set
			{	_ctype		= value;
			}
		}

		public void InitText( string txt )
		{
			_text = txt;
		}

		public override ResItemBase CreateInstance()
		{
			return new ResOptStrItem();
		}

		/// <summary>
		/// Reads RawText from a ResStrItemBase without decoding it.
		/// </summary>
		public override void SetData(ResItemBase itm )
		{
			_text = (itm as ResStrItemBase).RawText;
		}

		/// <summary>
		/// When a decoder is set, keeps the decoded text and drops the chains and the key.
		/// </summary>
		public override void ResetEncodings()
		{
			if(Decoder != null)
			{	_text=Text;
				Encoder = null;
				Decoder = null;
				AccessKey = null;
			}
		}

		private string _ctype = "text/plain";
	}
}
