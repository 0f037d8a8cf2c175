using System;
using System.Net.Sockets;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Shared
{
	#region MessageTopic
	[Serializable]
	public class MessageTopic : IComparable
	{
		long _id=-1;
		public string Details="";
		public string Keywords="";
		private string _name;
		SiteUser _admin=null;
		public long GroupID=-1;
		public bool InMainPath=true;
		public long RouteID;//for administration, it is the pathid on the other side
		public long CurrLeafID;
		public int ContextLevel;
		public MessageTopic ParentTopic=null;
		public MessageTopic[] HostedTopics=null;
		public MessageTopic[] ChildTopics=null;
		SiteUser[] _mods=null;
		public MessageFolder InBox=new MessageFolder("InBox");
		public MessageFolder OutBox=new MessageFolder("OutBox");
		public MessageFolderRoot UserFolders=null;
		public bool Selected=false;
		public bool Changed=false;

		[System.ComponentModel.ReadOnly(true),
		System.ComponentModel.Description("The site ID of the topic.")]
		public long ID { get { return _id; } set { _id=value; } }

		[System.ComponentModel.Description("The name of the topic.")]
		public string Name { get { return _name; } set { _name=value; } }

		[System.ComponentModel.Description("The active administrator for the topic."),
		System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
		System.ComponentModel.ReadOnly(true)]
		public SiteUser Admin { get { return _admin; } set { _admin=value; } }

		[System.ComponentModel.Description("A collection of moderators for the topic.")]
		public SiteUser[] Moderators { get { return _mods; } set { _mods=value; } }

		public int CompareTo(object obj)
		{
			MessageTopic o=obj as MessageTopic;
			if(InMainPath!=o.InMainPath)
			{
				if(InMainPath) return -1;
				else return 1;
			}
			if(GroupID!=o.GroupID)
			{
				if(CurrLeafID==o.CurrLeafID)
					return o.ContextLevel-ContextLevel;
				else
					return (int)(CurrLeafID-o.CurrLeafID);
			}
			else
			{
				if(Selected!=o.Selected)
				{
					if(Selected) return -1;
					else return 1;
				}
				else return String.Compare(Name,o.Name);
			}
		}
		public override string ToString()
		{
			return _name;
		}
	}
	#endregion
	#region MessageFolders
	[Serializable]
	public class MessagePage
	{
		public string Name;
		public int Number;
		public UserMessage[] Messages=null;
	}
	[Serializable]
	public class MessageFolderRoot
	{
        /// <summary>
        /// Borrowed from the user container via process and converter
        /// </summary>
		public long TopicID=-1;
		public MessageTopic Topic=null;
		public MessageFolder[] Childs=null;
	}
	[Serializable]
	public class MessageFolder
	{
        /// <summary>
        /// Note, if the root is not set, this value will be inserted by the user cache and then the root will be fixed to be accurate.
        /// </summary>
		public long ID=-1;
		public string Name="default";
		public string Details="";
        /// <summary>
        /// On the upside, when using the object, this will be -1
        /// On the downside, the root and the user cache use it to initialize the correct links
        /// </summary>
		public long TopicID=-1;
		public bool Refresh=false;
		public int PageSize=20;
		public MessageFolderRoot Root=null;
		public MessageTopic Topic=null;
		public MessageFolder Parent=null;
		public MessageFolder[] Childs=null;
		public MessageFolder[] Hosted=null;
		public MessagePage[] Pages=null;

		public MessageFolder()
		{}
		public MessageFolder(string Name)
		{
			this.Name=Name;
		}
	}
	[Serializable]
	public class MessageLocalInfo
	{
		public long MsgID;
		public long FolderID=-1;
	}
	#endregion
	#region MessageTopicPeer
	[Serializable]
	public class MessageTopicPeer : IComparable
	{
		public bool IsAdmin;
		public SiteUser User;
		public DateTime LoginAt;
		public bool Online;
		public bool IsBusy;
		public bool IsAway;
		public long[] Topics=null;
		public string ExternIP="";
		public string Message="";

		public int CompareTo(object obj)
		{
			MessageTopicPeer o=obj as MessageTopicPeer;
			if(Online!=o.Online)
			{
				if(Online) return -1;
				else return 1;
			}
			return User.CompareTo(o.User);
		}
	}
	[Serializable]
	public class ProjPeer : MessageTopicPeer
	{
	}
	#endregion
}
