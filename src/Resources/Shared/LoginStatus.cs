/*
 * Carries the outcome of a login back to the client: the user, voter category, online status,
 * roles, and subscribed contexts, topics and projects. OnlineStatus holds presence and network
 * ports.
 */
using System;

namespace GarreLix.Resources.Shared
{
	public class LoginStatus
	{
		public SiteUser	Me;
		public VoterCateg vCateg;
		public OnlineStatus status;
		public long[] ContextSubscriptions;

		/// <summary>
		/// True only when Err is exactly empty, so a null Err counts as failure.
		/// </summary>
		public bool Suc { get{ return Err == ""; } }

		public string Err="";
		public bool DeActivate = false;
		public string Context = "";
		public long ContextID = -1;
		public string Roles = "";
		public long[] MsgTopics = null;
		public long[] projectIDs=null;
	}

	[Serializable]
	public class OnlineStatus
	{
		public string ExternIP;
		public bool Busy = false;
		public bool Away = false;
		public string Message = "";
		public int[] UDPPorts = null;
		public int[] TCPPorts = null;
	}
}
