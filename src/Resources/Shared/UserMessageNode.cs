/*
 * Extends UserMessage with child links so messages form a reply tree.
 */
using System;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class UserMessageNode: UserMessage
	{
		/// <summary>
		/// Starts as an empty array, so leaf nodes need no null check.
		/// </summary>
		public UserMessageNode[] NextOnes = new UserMessageNode[0];
	}
}
