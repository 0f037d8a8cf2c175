/*
 * Groups the top-level nodes of a message thread under one subject and originating site. Each
 * entry links to its replies through NextOnes.
 */
using System;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class UserMessageTree
	{
		[System.ComponentModel.ReadOnly(true)]
		public Originators Originator
		{
			get
			{
				return _originator;
			}
			set
			{
				_originator = value;
			}
		}

		public string           Subject;
		public UserMessageNode[] Entry;

		private Originators _originator=null;
	}
}
