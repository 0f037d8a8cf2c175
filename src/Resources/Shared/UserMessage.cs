/*
 * Models one user-to-user message with its routing data: originator, sender, receiver, forward
 * chain, duplicates, and the topic and folder it is filed in. Assigning Folder derives Topic from
 * the folder hierarchy. GetHeader later walks both the topic and folder parent chains to render a
 * text header, so Topic is normally set through Folder before a header is built. CompareTo sorts
 * messages by descending MsgID.
 */
using System;
using System.ComponentModel;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class UserMessage : IComparable, ISiteMessage
	{	private long _id;
		private Originators _originator = null;
		private SiteUser _sender = null;
		private SiteUser _receiver = null;
		private DateTime _date;
		private string _subj;
		public int Hops	= 0;

		public bool SubjSec	= false;
		public bool MsgSec	= false;
		public bool IsUrgent = false;
		public long ProjectID = -1;
		public long TopicID = -1;
		public long FolderID = -1;
		public bool Remote = true;
		public bool UseEmail = false;
		public bool KeepRemote = true;
		public bool Removed = false;
		public long DependOnID = -1;
		public int  ReadCount = 0;

		public MessageTopic Topic=null;

		public MessageSender[] ForwardChain = null;
		public UserDupMessage[] Duplicates=null;

#region Properties
		/// <summary>
		/// the id of message.
		/// </summary>
		[ReadOnly(true)]
		public long MsgID { get{ return _id; } set{ _id = value; } }

		/// <summary>
		/// Originating site of message.
		/// </summary>
		[ReadOnly(true)]
		public Originators Originator { get{ return _originator; } set{ _originator = value;} }

		/// <summary>
		/// Sender of message.
		/// </summary>
		[ReadOnly(true)]
		public SiteUser Sender { get{ return _sender; } set{ _sender = value;} }

		/// <summary>
		/// Receiver of message.
		/// </summary>
		[ReadOnly(true)]
		public SiteUser Receiver { get{ return _receiver; } set{ _receiver = value;} }

		/// <summary>
		/// The date the message sent.
		/// </summary>
		[ReadOnly(true)] [Description("The date the message sent.")] 
		public DateTime Date { get{ return _date; } set{ _date = value;} }

		/// <summary>
		/// The subject of the message.
		/// </summary>
		[ReadOnly(true)] [Description("The subject of the message.")] 
		public string Subject { get{ return _subj; } set{ _subj = value;} }


		private string _msg	= null;

		[ReadOnly(true)]
		public string Message { get{ return _msg; } set{ _msg = value;} }

		/// <summary>
		/// Topic is taken, in order of preference, from the folder's root, from the folder itself,
		/// or from the nearest ancestor that has one. If none has a topic, or the folder is null,
		/// Topic keeps its previous value.
		/// </summary>
		public MessageFolder Folder 
		{ 
			get{ return _folder; } 
			set
			{ 
				_folder = value;
				if(_folder != null)
				    if(_folder.Root != null && _folder.Root.Topic != null)
				    	Topic = _folder.Root.Topic;
				    else if(_folder.Topic != null)
				    	Topic = _folder.Topic;
				    else
				    {
				    	MessageFolder fld;
				    	// The loop has an empty body and stops at the first ancestor with a Topic,
				    	// or after passing the top of the chain.
				    	for(fld=_folder.Parent;fld != null && fld.Topic == null;fld=fld.Parent);
				    	if(fld != null && fld.Topic != null)
				    		Topic = fld.Topic;
				    }
			 }
		}

		/// <summary>
		/// Folder this message is in.
		/// </summary>
		private MessageFolder _folder=null;
		#endregion

		public int CompareTo(object obj)
		{	UserMessage msg = obj as UserMessage;
			return (int)(msg.MsgID - this.MsgID);
		}

		/// <summary>
		/// Requires Sender to be non-null.
		/// </summary>
		public override string ToString()
		{
			return "From: "+Sender.Name;
		}

		/// <summary>
		/// Builds header lines that each end in CR LF, and needs both Sender and Receiver set.
		/// Topic and folder paths are joined root-first with path_sep. Example: topic Docs whose
		/// parent is root Proj with RouteID 7, and path_sep "/", gives "RouteID: 7" and "Topic:
		/// Proj/Docs".
		/// </summary>
		public virtual string GetHeader(string path_sep)
		{
			string str="Sender: "+Sender.Email+"\r\n";
			      str+="Receiver: "+Receiver.Email+"\r\n";
			      str+="Date: "+Date.ToLocalTime().ToString()+"\r\n";
			if(Topic != null)
			{
			      string tpc=Topic.Name;
			      MessageTopic top=Topic.ParentTopic;
			      // Topic's own RouteID when Topic is itself the root.
			      long rid=Topic.RouteID;
			      while(top!=null)
			      {
			      	     tpc=top.Name+path_sep+tpc;
			             if(top.ParentTopic==null)
			             {
						rid=top.RouteID;
						break;
				     }
				     top=top.ParentTopic;
			      }
			      str+="RouteID: "+rid+"\r\n";
			      str+="Topic: "+tpc+"\r\n";
				// The folder path is written only when a Topic is present.
				if( Folder != null )
				{
				      string fn=Folder.Name;
					for(MessageFolder fld=Folder.Parent;fld!=null;fld=fld.Parent)
					{
						fn=fld.Name+path_sep+fn;
					}
					str+="Folder: "+fn+"\r\n";
				}
			}else
			{
			      str+="TopicID: "+TopicID+"\r\n";
			      str+="Topic: na"+"\r\n";
			}
			return str;
		}
	}

	[Serializable]
	public class Originators
	{
	}

	[Serializable]
	public class MessageSender
	{
	}
}
