/*
 * Shared serializable types for server messages and binary resource items. RecordNotification
 * turns a notification subject and body into a typed change record using two regular expressions.
 * ServerException flattens an exception chain into its Msg text. The binary items keep their bytes
 * in _data: RawData tracks whether the content changed, and Data encodes on write and decodes on
 * read through the inherited Encoder, Decoder and AccessKey. ResBinItem holds ResOptBinItem
 * contenders and can report the first modified one as a standalone item.
 */
using System;
using System.Net.Sockets;
using System.Web;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using System.DirectoryServices;
using System.Resources;
using System.Runtime.Caching;
using GarreLix.Code.Globalization;
using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class RecordNotification : IComparable
	{
		public TextRecordModification ChangeType;
		public string TableName;
		public string GUID;
		public int LCID;
		public DateTime Date;
		public long ArchiveKey;
		public long ProjectID=-1;

		/// <summary>
		/// The subject must contain "System Notification: Record", an optional Descr, then Changed,
		/// Removed or Disassociated (optionally followed by "with"), and an optional bracketed
		/// number captured as pid.
		/// </summary>
		static Regex RegSubj=new Regex(@"(?xm-s)System\s+Notification\s*:\s*Record(?:\s+(?<p>Descr))?\s+(?<act>Changed|Removed|Disassociated(?:\s+with)?)(?:\s+\[\s*(?<pid>\d+)\s*\])?",RegexOptions.Compiled);
		/// <summary>
		/// Body fields must appear in the order Date, Table, GUID, LCID, RecordID, and the GUID is
		/// 32 hex digits in either case; date is greedy across lines and ends before a Table label
		/// that lets the remaining fields match.
		/// </summary>
		static Regex RegBody=new Regex(@"(?xs-mi)Date\s*:\s*(?<date>.+)\s+Table\s*:\s*(?<n>\w+)\s+GUID\s*:\s*(?i)(?<gid>[0-9a-f]{32})(?-i)\s+LCID\s*:\s*(?<lcid>\d+)\s+RecordID\s*:\s*(?<recid>\d+)",RegexOptions.Compiled);
		public static RecordNotification Parse(SysEvent state_copy,string Subject,string Body)
		{
			Match m1=RegSubj.Match(Subject),m2=RegBody.Match(Body);
			// If either pattern fails, the result is null rather than an exception; the parses
			// that follow can still throw, for example when the date text is not a valid DateTime.
			if(!m1.Success || !m2.Success) return null;
			RecordNotification rn=new RecordNotification();
			string act=m1.Groups["act"].Value;
			if(act=="Changed")
			{
				// The p group exists whenever the pattern matched, so Descr is detected by its
				// capture count: "Record Changed" gives TextChanged, and "Record Descr Changed"
				// gives DescrChanged.
				if(m1.Groups["p"]==null || m1.Groups["p"].Captures.Count==0)
					rn.ChangeType=TextRecordModification.TextChanged;
				else
					rn.ChangeType=TextRecordModification.DescrChanged;
			}
			else if(act=="Removed")
				rn.ChangeType=TextRecordModification.Deleted;
			else if(act.IndexOf("Disassociated")==0)
			{
				rn.ChangeType=TextRecordModification.Disassociated;
				// For "Record Disassociated with [42]" ProjectID becomes 42; without the bracket
				// it keeps its default of -1.
				if(m1.Groups["pid"].Success) rn.ProjectID=long.Parse(m1.Groups["pid"].Value);
			}
			rn.Date=DateTime.Parse(m2.Groups["date"].Value);
			rn.TableName=m2.Groups["n"].Value;
			rn.GUID=m2.Groups["gid"].Value;
			rn.LCID=int.Parse(m2.Groups["lcid"].Value);
			rn.ArchiveKey=long.Parse(m2.Groups["recid"].Value);
			return rn;
		}
		public RecordNotification(){}
		/// <summary>
		/// Sorts by ArchiveKey ascending, then by Date ascending within one key, so notices about
		/// the same record come oldest first.
		/// </summary>
		public int CompareTo(object obj)
		{
			RecordNotification rn=obj as RecordNotification;
			if(ArchiveKey==rn.ArchiveKey)
			{
				if(Date>rn.Date) return 1;
				else if(Date<rn.Date) return -1;
				else return 0;
			}
			else
			{
				if(ArchiveKey>rn.ArchiveKey) return 1;
				else if(ArchiveKey<rn.ArchiveKey) return -1;
				else return 0;
			}
		}
	}

	[Serializable]
	public class SysMessage : SysEvent
	{
		public ProjectMessage[] ProjMsgs=null;
		public RecordNotification[] RecNotices=null;

		public SysMessage()
		{
			
		}
		public SysMessage(SysEvent state_copy,string msg)
		: base(state_copy,msg)
		{}
	}

	[Serializable]
	public class AbortMessage : SysEvent
	{
		public AbortMessage() 
		{
		}
		public AbortMessage(SysEvent state_copy,string msg)
		: base(state_copy,msg)
		{}
	}
	
	[Serializable]
	public class ServerException : SysEvent
	{
		public ServerException()
		{
			InFatalError=true;
		}
		/// <summary>
		/// Only State is taken from state_copy, and Msg is rebuilt from scratch.
		/// </summary>
		public ServerException(SysEvent state_copy,Exception ex)
		{
			Msg="";
			State=state_copy.State;
			InFatalError=true;

			// Walks from the outer exception inward, writing the type, message, source and stack
			// trace on separate lines for each level.
			while(ex!=null)
			{
				Msg+="Exception: "+ex.GetType()+"\r\n";
				Msg+=ex.Message+"\r\n";
				Msg+=ex.Source+"\r\n";
				Msg+=ex.StackTrace+"\r\n";
				ex=ex.InnerException;
			}
		}

		public void Add(Exception ex)
		{
			Msg+="----------------- next server exception -------------\r\n";
			while(ex!=null)
			{
				Msg+="Exception: "+ex.GetType()+"\r\n";
				Msg+=ex.Message+"\r\n";
				Msg+=ex.Source+"\r\n";
				Msg+=ex.StackTrace+"\r\n";
				ex=ex.InnerException;
			}
		}
	}
	
	[Serializable]
	public class ResItemIndex
	{
		public byte[] resid=null;
        public long contextId = -1;
        public decimal score = -1;
		public ResItemIndex()
		{}

		public override string ToString()
		{
			if (resid == null)
				return "null";

			return ResIterUIBase.HexEncode(resid) + ":" + contextId.ToString();
		}

		public ResItemIndex Clone()
		{
			ResItemIndex res = new ResItemIndex();
			if (resid != null)
			{
				// A new array is allocated, so changes to the clone's bytes never reach the
				// original.
				res.resid = new byte[resid.Length];
				Buffer.BlockCopy(resid, 0, res.resid, 0, resid.Length);
			}
			res.contextId = contextId;
			res.score = score;
			return res;
		}
	}
	
	[Serializable]
	public class ResBinItemBase : ResItemBase
	{
		public byte[] _data=null;
		
		string _ctype="";

        [XmlIgnore]
		[SoapIgnore]
		public override IForwardChain Encoder 
		{ 
			get { return base.Encoder; }
			set 
			{
				byte[] tmp;
				if(value!=null && _data!=null && _data.Length>0)
				{
					// Existing bytes are encoded in place only when no encoder was set before;
					// replacing one encoder with another stores the new chain but leaves _data
					// unchanged.
					if(Encoder==null)
					{	base.Encoder = value;	// a mismatched chain throws before the data changes
						if(value.Encode(AccessKey,_data,out tmp))
							_data=tmp;
					}
				}
				base.Encoder = value;
			}
		}
		[SoapIgnore]
		[XmlIgnore]
		public byte[] RawData
		{
			get { LastAccess=DateTime.UtcNow;return _data; }
			set 
			{
				// Modified is only raised here, never cleared, and the new array is stored only if
				// Modified is set; with _data {1,2} and an unmodified item, assigning {1,2} keeps
				// the old array, while {1,3} sets Modified and stores it.
				if(_data!=null && value!=null)
				{
					if(_data.Length!=value.Length)
						Modified=true;
					else for(int k=0;k<value.Length;k++)
					{
						if(_data[k]!=value[k])
						{
							Modified=true;
							break;
						}
					}
				}
				else if(_data==null && value==null)
					;
				else Modified=true;
				if(Modified) _data=value;
			}
		}

		[XmlIgnore]
		[SoapIgnore]
		public byte[] Data
		{
			get
			{
				byte[] res;
				// Each RawData read also stamps LastAccess, and if decoding fails the
				// still-encoded raw bytes are returned instead.
				if(Decoder!=null && RawData!=null && RawData.Length>0)
				{
					if(Decoder.Decode(AccessKey,RawData,out res))
						return res;
				}
				return RawData;
			}
			set
			{
				byte[] res;
				// Null and empty arrays bypass the encoder; a failed encode stores null.
				if(Encoder!=null && value!=null && value.Length>0)
				{
					if(!Encoder.Encode(AccessKey,value,out res))
						RawData=null;
					else RawData=res;
				}
				else RawData=value;
			}
		}
		public void InitData(byte[] value)
		{
			// Sets the bytes directly, bypassing both the Modified check and the encoder, so the
			// value must already be in stored form.
			_data=value;
		}

		public override string ContentType
		{
			get
			{ return _ctype; }
			set
			{
				if(_ctype!=value)
				{
					_ctype=value;
					ContentTypeChanged=true;
				}
			}
		}

		public override ResItemBase CreateInstance() { return new ResBinItemBase(); }

		public override void SetData(ResItemBase itm)
		{
			_data=(itm as ResBinItemBase).RawData;
		}
		/// <summary>
		/// Resets encoding variables in this instance, in effect, turning this instance into a cleartext version.
		/// </summary>
		public override void ResetEncodings()
		{
			if (Decoder != null)
			{
				// Data must be read before Decoder and AccessKey are cleared, because it needs
				// both to produce cleartext; writing _data directly leaves Modified untouched.
				_data = Data;
				Encoder = null;
				Decoder = null;
				AccessKey = null;
			}
		}
	}
	
	/// <summary>
	/// Follows the same storage and encoding rules as ResBinItemBase, but changing ContentType here
	/// raises no change flag.
	/// </summary>
	[Serializable]
	public class ResOptBinItem : ResOptItemBase, IComparable
	{
		public byte[] _data=null;

		string _ctype="";

		[SoapIgnore]
		[XmlIgnore]
		public override IForwardChain Encoder 
		{ 
			get { return base.Encoder; }
			set 
			{
				byte[] tmp;
				if(value!=null && _data!=null && _data.Length>0)
				{
					if(Encoder==null)
					{	base.Encoder = value;	// a mismatched chain throws before the data changes
						if(value.Encode(AccessKey,_data,out tmp))
							_data=tmp;
					}
				}
				base.Encoder = value;
			}
		}
		[SoapIgnore]
		[XmlIgnore]
		public byte[] RawData
		{
			get { LastAccess=DateTime.UtcNow;return _data; }
			set 
			{
				if(_data!=null && value!=null)
				{
					if(_data.Length!=value.Length)
						Modified=true;
					else for(int k=0;k<value.Length;k++)
					{
						if(_data[k]!=value[k])
						{
							Modified=true;
							break;
						}
					}
				}
				else if(_data==null && value==null)
					;
				else Modified=true;
				if(Modified) _data=value;
			}
		}

		[SoapIgnore]
		[XmlIgnore]
		public byte[] Data
		{
			get
			{
				byte[] res;
				if(Decoder!=null && RawData!=null && RawData.Length>0)
				{
					if(Decoder.Decode(AccessKey,RawData,out res))
						return res;
				}
				return RawData;
			}
			set
			{
				byte[] res;
				if(Encoder!=null && value!=null && value.Length>0)
				{
					if(!Encoder.Encode(AccessKey,value,out res))
						RawData=null;
					else RawData=res;
				}
				else RawData=value;
			}
		}
		public void InitData(byte[] value)
		{
			_data=value;
		}

		public override string ContentType
		{
			get
			{ return _ctype; }
			set
			{
				if(_ctype!=value)
				{
					_ctype=value;
				}
			}
		}

		public override ResItemBase CreateInstance() { return new ResOptBinItem(); }

		public override void SetData(ResItemBase itm)
		{
			_data=(itm as ResBinItemBase).RawData;
		}
		/// <summary>
		/// Resets encoding variables in this instance, in effect, turning this instance into a cleartext version.
		/// </summary>
		public override void ResetEncodings()
		{
			if (Decoder != null)
			{
				_data = Data;
				Encoder = null;
				Decoder = null;
				AccessKey = null;
			}
		}
	}

	[Serializable]
	public class ResBinItem : ResBinItemBase,IComparable
	{
		public ResOptBinItem[] _contenders=null;
		public bool Seed=false;

		public ResOptBinItem[] Contenders
		{
			get
			{
				// A seed item never exposes or accepts contenders: the getter returns a fresh
				// empty array, and the setter is ignored.
				if(Seed)
					return new ResOptBinItem[0];
				else
					return _contenders;
			}
			set
			{
				if(!Seed) 
				{
					_contenders=value;
				}
			}
		}

		/// <summary>
		/// Anything that is not a ResBinItem sorts before this one. Seeds come first, then IDs by
		/// String.Compare, then LocID ascending; for example, with the same ID, LocID 3 against 5
		/// gives -2.
		/// </summary>
		public int CompareTo(object obj)
		{
			ResBinItem ri=obj as ResBinItem;
			if(ri==null) return 1;
			if(Seed && !ri.Seed) return -1;
			if(!Seed && ri.Seed) return 1;
			if(ID==ri.ID)
			{
				if(LocID!=ri.LocID) return LocID-ri.LocID;
				else return 0;
			}
			else
				return String.Compare(ID,ri.ID);
		}

		public bool IsModified(out ResBinItem Changed)
		{
			if(Modified)
			{
				Changed=this;
				return true;
			}
			// Only the first modified contender is reported; the new item copies its identity
			// fields from this item and its content type, data and note from the contender.
			if(Contenders!=null)
			{
				foreach(ResOptBinItem opt in Contenders)
				{
					if(opt.Modified)
					{
						Changed=new ResBinItem();
						Changed.ID=ID;
						Changed.LocID=LocID;
						Changed.Culture=Culture;
						Changed.Editable=true;
						Changed.Modified=true;
						Changed.ProjectID=ProjectID;
						Changed.ContextID=ContextID;
						Changed.Seed=false;
						Changed.ContentType=opt.ContentType;
						Changed.Data=opt.Data;
						Changed.Note=opt.Note;
						return true;
					}
				}
			}
			Changed=null;
			return false;
		}
	}
}
