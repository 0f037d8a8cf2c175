/*
 * Defines the shared state of a translatable resource item: identity, culture, votes, timestamps,
 * edit flags, and an optional pair of encoder and decoder chains. The Encoder, Decoder and
 * EncodingSeq setters keep all three agreeing on one encoding sequence ID. Setting Modified stamps
 * the timestamps. MetaClone copies metadata into a fresh instance obtained from CreateInstance,
 * and subclasses supply the content through SetData and ResetEncodings.
 */
using System;

using GarreLix.Resources.Encoders;


namespace GarreLix.Resources.Shared
{
	[Serializable]
	public abstract class ResItemBase
	{
		/// <summary>
		/// Index of the source translion, if the entry refers to a single culture (one language translation), 
		/// or index of the target language, if the entry refers to culture "neutral", only PO projects fall 
		/// into this category since, the target language is hard coded into the module, in .NET cultur 
		/// neutral refers to a language.
		/// </summary>
		public string Culture;

		/// <summary>
		/// Project/module specific unique resource ID, sometimes known as origin or template id. For, PO 
		/// projects, the ID is implied from the Culture, which in this case is indicates the neutral centric 
		/// language. PO symbol to identify the resource is left to to the calling entity to fill in.
		/// </summary>
		public string ID;

		public string Name = null;
		
		public int 	 LocID;
		public long ArchiveKey = -1;
		public decimal Score;
		public ScoreInfo[] VoteCounts;
		public System.DateTime CreateAt     = DateTime.MinValue;
		public System.DateTime LastAccess   = DateTime.MinValue;
		public System.DateTime LastModified = DateTime.MinValue;
		public System.DateTime PrevModified = DateTime.MinValue;
		public string Note;

		[System.Xml.Serialization.XmlIgnore()]
		[System.Xml.Serialization.SoapIgnore()]
		public IKeyInfo AccessKey = null;

		private IForwardChain _encoder = null;
		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public virtual IForwardChain Encoder 
		{
			get
			{
				return _encoder;
			}
			
			set
			{
				if(value != null)
				{
					if(_encseq == null)
						_encseq=value.ID;
					else if(_encseq != value.ID) 
						throw new Exception("Encoder mismatch, the source encoding sequence is "+_encseq);
				}
				_encoder=value;
			}
		}

		private IForwardChain _decoder = null;
		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public IForwardChain Decoder  
		{
			get
			{
				return _decoder;
			}
			
			set
			{
				if(value != null)
				{
					if(_encseq == null)
						_encseq=value.ID;
					else if(_encseq != value.ID) 
						throw new Exception("Encoder mismatch, the source encoding sequence is "+_encseq);
				}
				_decoder=value;
			}
		}

		private string _encseq = null; // null means unpredefined
		/// <summary>
		/// A non-blank value must match the IDs of any chains already set, or the setter throws.
		/// Null or blank values are stored without a check.
		/// </summary>
		public string EncodingSeq
		{
			get
			{	return _encseq;
			}
			set
			{	if( value != null && value.Trim() != "")
				{	if( _decoder != null && _decoder.ID != value )
						throw new Exception("Encoder mismatch, the source encoding sequence is assigned as "+_decoder.ID);
					if( _encoder != null && _encoder.ID != value )
						throw new Exception("Encoder mismatch, the source encoding sequence is assigned as "+_encoder.ID);
				}
				_encseq = value;
			 }
		}

		public SiteUser Author = null;
		public long ContextID = -1;
		public long ProjectID = -1;
		private bool _modified = false;
		/// <summary>
		/// Each assignment of true moves LastModified into PrevModified and stamps the current UTC
		/// time, even when the flag is already true. ResetState undoes one such step.
		/// </summary>
		public bool Modified 
		{
			get
			{ 	return _modified;
			}
			
			set
			{	_modified = value;
				if(_modified)
				{	PrevModified = LastModified;
					LastModified = System.DateTime.UtcNow;
				}
			}
		}
		public bool ContentTypeChanged = false;

		public bool Editable = true;
		public ResItemEditingMode EditingMode = ResItemEditingMode.None;

		public bool Delete = true;
		private bool update=true;
		/// <summary>
		/// Reads false whenever Editable is false, whatever value is stored.
		/// </summary>
		public bool Update
		{
			get
			{	if(!Editable) return false;
				return update;
			}
			set
			{	update=value;
			}
		}

		/// <summary>
		/// Delegates to pref. The base pref always reads false and drops writes, so only subclasses
		/// that override it keep a value.
		/// </summary>
		public bool Preferred 
		{
			get
			{	return pref;
			}
			set
			{	pref=value;
			}
		}

		protected virtual bool pref
		{
			get
			{	return false;
			}
			set
			{
			}
		}

		public abstract string ContentType{ get; set;}

		public bool Monitoring=false;
		public int   SeqNo=0;
		public bool AllLoaded=false;
        public string Page = "";
        public ResItemTransaction TransactMode= ResItemTransaction.None;

		public abstract ResItemBase CreateInstance();

		public ResItemBase()
		{
			CreateAt   = DateTime.UtcNow;
			LastAccess = DateTime.UtcNow;
		}

		public virtual ResItemBase MetaClone()
		{	return MetaClone(false);
		}

		/// <summary>
		/// Copies the meta data of the current resource item into the given argument.
		/// </summary>
		public virtual void MetaClone( ResItemBase itm )
		{
			itm.ID            = ID;
			itm.Name          = Name;
			itm.LocID         = LocID;
			itm.ContextID     = ContextID;
			itm.ProjectID     = ProjectID;
			itm.Page          = Page;
			itm.ArchiveKey    = ArchiveKey;
			itm.Score         = Score;
			itm.VoteCounts    = VoteCounts;
			itm.Editable      = Editable;
			itm.Delete        = Delete;
			itm.Author        = Author;
			itm.Modified      = Modified;
			// Copies the effective value, so a non-editable source yields false.
			itm.Update        = Update;
			itm.TransactMode  = TransactMode;
			itm.Monitoring    = Monitoring;
			itm.Culture       = Culture;
			itm.ContentType   = ContentType;
			itm.SeqNo         = SeqNo;
			itm.AllLoaded     = AllLoaded;
			itm.Note          = ""; /* the note is kept local (only sent to owner server) for resource items */
			itm.CreateAt      = CreateAt;
			itm.LastAccess    = LastAccess;
			itm.LastModified  = LastModified;
			itm._encseq		  = _encseq;
			itm._encoder	  = _encoder;
			itm._decoder	  = _decoder;
		}

		public virtual ResItemBase MetaClone(bool neutral)
		{	ResItemBase itm=CreateInstance();
			MetaClone(itm);
			// A neutral copy gets LocID 0.
			if(neutral) 
				itm.LocID = 0;
			return itm;
		}

		/// <summary>
		/// Restores only LastModified; the Modified flag stays as it is.
		/// </summary>
		public void ResetState()
		{
			LastModified = PrevModified;	
		}

		public abstract void SetData(ResItemBase itm);
		public abstract void ResetEncodings();
	}

	/// <summary>
	/// Stores the resource as a string. Text encodes through Encoder on write and decodes through
	/// Decoder on read, while RawText holds the stored form, which may be encoded.
	/// </summary>
	[Serializable]
	public  class ResStrItemBase: ResItemBase
	{
		/// We didn't override Decyption scheme here, because
		/// the String variant is capable of doing that when 
		/// requested through the public interface.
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
			
			// When the first encoder is assigned and plain text is already present, the chain is
			// attached first, so a mismatched one throws before the text changes, and then that
			// text is encoded in place. If encoding fails, the text is replaced by a fixed failure message.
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
		[System.Xml.Serialization.XmlIgnore]
		[System.Xml.Serialization.SoapIgnore]
		public string RawText
		{
			get
			{	LastAccess=DateTime.UtcNow;
				return _text;			
			}
			// Sets Modified when the new value differs in length or in any character, or when
			// exactly one side is null. The value is stored only while Modified is true, so an
			// identical value on an unmodified item changes nothing.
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

		[System.Xml.Serialization.SoapIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public string Text
		{
			// Returns the stored text unchanged when there is no decoder, when the text is empty,
			// or when decoding fails.
			get
			{	string dectext;

				if(Decoder == null || String.IsNullOrEmpty(RawText))
					return RawText;

				if(Decoder.Decode(AccessKey, RawText, out dectext))
					return dectext;
				else return RawText;

			}
			// Null or empty values, and any value when no encoder is set, go straight to RawText.
			// A failed encode stores the failure message instead.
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
			// Sets ContentTypeChanged only when the type actually changes; the default is
			// text/plain.
			set
			{
				if(_ctype != value)
				{	_ctype		= value;
					ContentTypeChanged=true;
				}
			}
		}


		public override ResItemBase CreateInstance()
		{
			return new ResStrItemBase();
		}


		/// <summary>
		/// Sets the stored text directly, without encoding it and without touching Modified or the
		/// timestamps.
		/// </summary>
		public void InitText( string txt )
		{
			_text = txt;
		}

		/// <summary>
		/// Copies the other item's stored text as it is, even if it is encoded.
		/// </summary>
		public override void SetData(ResItemBase itm )
		{
			_text = (itm as ResStrItemBase).RawText;
		}
		
		/// <summary>
		/// Acts only when a decoder is set. The decoded text replaces the stored form, then the
		/// chains and AccessKey are dropped, while EncodingSeq keeps its value.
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
