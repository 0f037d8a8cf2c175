/*
 * Carries request state between client and server as bit flags in State, plus a message. Each
 * boolean property reads or sets one bit. The XmlInclude and SoapInclude attributes let the
 * derived event types be serialized where a SysEvent is declared.
 */
using System;
using System.Xml.Serialization;

namespace GarreLix.Resources.Shared
{
	/// <summary>
	/// Allows for signalling requests' pre/post conditions, that 
	/// can not always be determined prior to processing.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.SoapInclude(typeof(ServerException))]
	[System.Xml.Serialization.SoapInclude(typeof(SysMessage))]
	[System.Xml.Serialization.SoapInclude(typeof(AbortMessage))]
	[System.Xml.Serialization.XmlInclude(typeof(ServerException))]
	[System.Xml.Serialization.XmlInclude(typeof(SysMessage))]
	[System.Xml.Serialization.XmlInclude(typeof(AbortMessage))]
	public class SysEvent
	{
		/* Binary representations:
		* 1: IsLogon
		* 2: DBOpen
		* 4: In Transaction
		* 8: Broken db connection
		* 16: session changed
		* 32: in FatalError
		* 64: Other errors
		* 128: To commit
		* 256: To rollback
		* 512: Has messages
		* */
		public int State=0;
		public string Msg="";
		public bool Local=false;

		public SysEvent(){}
		
		public SysEvent(string msg){ Msg=msg;}
		
		/// <summary>
		/// Copies only State; Msg and Local keep their defaults.
		/// </summary>
		public SysEvent(SysEvent state_copy)
		{
			State = state_copy.State;
		}
		
		public SysEvent(SysEvent state_copy, string msg)
		{
			State = state_copy.State;
			Msg   = msg;
		}

		/// <summary>
		/// Local is not compared, and different runtime types always count as different.
		/// </summary>
		public virtual bool IsDifferent(SysEvent o)
		{
			if(o==null) return true;
			if(GetType() != o.GetType()) return true;
			if(State != o.State) return true;
			if(Msg != o.Msg) return true;
			return false;
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool IsLogin 
		{
			get
			{	return ((State & 1) != 0);
			}
			// Setting false clears every flag, not just bit 1.
			set
			{
				if(value)
					State = State | 1;
				else State = 0;
			}
		}
		
		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool DBOpen
		{
			get
			{	return ((State & 2) != 0);
			}
			// Setting false applies the mask -11, which keeps every bit except 2 and 8. Closing
			// the database therefore also resets DBConnBroken.
			set
			{
				if(value)
					State = State | 2;
				else 
				{	State = State & (-2 - 8 - 1);
				}
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool InTrans
		{
			get
			{	return ((State & 4) != 0);
			}
			// The mask -4 - 1 equals -5, the bitwise complement of 4, so it clears only this bit.
			// The other flag setters follow the same pattern.
			set
			{
				if(value)
					State = State | 4;
				else State = State & (-4 - 1);
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool DBConnBroken
		{
			get
			{	return ((State & 8) != 0);
			}
			set
			{
				if(value)
					State = State | 8;
				else State = State & (-8 - 1);
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool SessionChanged
		{
			get
			{	return ((State & 16) != 0);
			}
			set
			{
				if(value)
					State = State | 16;
				else State = State & (-16 - 1);
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool InFatalError
		{
			get
			{	return ((State & 32) != 0);
			}
			set
			{
				if(value)
					State = State | 32;
				else State = State & (-32 - 1);
			}
		}
		
		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool OtherErrors
		{
			get
			{	return ((State & 64) != 0);
			}
			set
			{
				if(value)
					State = State | 64;
				else State = State & (-64 - 1);
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool TryCommit
		{
			get
			{	return ((State & 128) != 0);
			}
			// Setting true leaves TryRollback untouched, so both flags can be set at once.
			set
			{
				if(value)
					State = State | 128;
				else State = State & (-128 - 1);
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool TryRollback
		{
			get
			{	return ((State & 256) != 0);
			}
			set
			{
				if(value)
					State = State | 256;
				else State = State & (-256 - 1);
			}
		}

		[System.Xml.Serialization.SoapIgnore()]
		[System.Xml.Serialization.XmlIgnore()]
		public bool HasMessages
		{
			get
			{	return ((State & 512) != 0);
			}
			set
			{
				if(value)
					State = State | 512;
				else State = State & (-512 - 1);
			}
		}
	}
}
