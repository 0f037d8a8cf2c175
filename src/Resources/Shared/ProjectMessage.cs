/*
 * Holds a message posted to a project, with sender, subject, body and an optional link to another
 * message, and converts it into a UserMessage for the per-user message path. ID, date, sender,
 * subject and body sit in private fields behind properties marked read-only for property grids,
 * while the routing flags are plain public fields.
 */
using System;

namespace GarreLix.Resources.Shared
{

	[Serializable]
	public class ProjectMessage : IComparable, ISiteMessage
	{	private long _id;
		private DateTime _date;
		private SiteUser _sender = null;
		private string _subj;
		private string _msg;

		public long ProjectID;
		public bool Targeted = false;
		public bool Remote = true;
		public long DependOnID = -1;

		/// <summary>
		/// the id of message.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public long MsgID { get{ return _id; } set{ _id = value; } }

		/// <summary>
		/// The date the message was composed.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public DateTime Date { get{ return _date; } set{ _date = value;} }

		[System.ComponentModel.ReadOnly(true)]
		public SiteUser Sender { get{ return _sender; } set{ _sender = value;} }

		/// <summary>
		/// The subject of the message.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public string Subject { get{ return _subj; } set{ _subj = value;} }

		[System.ComponentModel.ReadOnly(true)]
		public string Message { get{ return _msg; } set{ _msg = value;} }

		/// <summary>
		/// Orders by descending MsgID. With this at 5 and obj at 9 the result is 4, so higher IDs
		/// sort first. The long difference is cast to int.
		/// </summary>
		public int CompareTo(object obj)
		{	
			ProjectMessage msg = obj as ProjectMessage;
			return (int)(msg.MsgID - this.MsgID);
		}

		/// <summary>
		/// Date and Targeted are not carried over, and Originator and Receiver are left null for
		/// the caller to fill in.
		/// </summary>
		public UserMessage Mutate()
		{
			UserMessage usrMsg = new UserMessage();

			usrMsg.MsgID     = this.MsgID;
			usrMsg.Originator = null;
			usrMsg.Sender     = Sender;
			usrMsg.ProjectID  = this.ProjectID;
			usrMsg.Receiver   = null;
			usrMsg.Remote     = Remote;
			usrMsg.Subject    = this.Subject;
			usrMsg.Message    = this.Message;
			usrMsg.DependOnID	= this.DependOnID;

			return usrMsg;
		}

	}
}
