/*
 * Represents a copy of a message sent to another recipient. It carries only sender, body, date and
 * the security and urgency flags, and has no ID or subject of its own.
 */
using System;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class UserDupMessage : IComparable, ISiteMessage
	{	private SiteUser _sender = null;
		public bool SubjSec	= false;
		public bool MsgSec	= false;
		public bool IsUrgent = false;
		private string _msg;
		private DateTime _date;

		/// <summary>
		/// MsgID always reads -1 and Subject always reads empty, and their setters discard the
		/// value.
		/// </summary>
		public long MsgID { get{ return -1; } set{ } }
		public string Subject { get{ return ""; } set{ } }
		public SiteUser Sender { get{ return _sender; } set{ _sender = value;} }

		public virtual string Message { get{ return _msg; } set{ _msg = value;} }

		/// <summary>
		/// The date the message was composed.
		/// </summary>
		public DateTime Date { get{ return _date; } set{ _date = value;} }

		/// <summary>
		/// Because MsgID is fixed at -1, two duplicates always compare as 0.
		/// </summary>
		public int CompareTo(object obj)
		{
			UserDupMessage msg = obj as UserDupMessage;
			return (int)(msg.MsgID - this.MsgID);
		}

	}
}
