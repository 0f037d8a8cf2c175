/*
 * Identifies a user of the site by name and e-mail address. Users sort by Name.
 */
using System;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class SiteUser : IComparable
	{
		public string Name;
		public string Email;

		public int CompareTo(object obj)
		{
			return String.Compare(Name, ((SiteUser)obj).Name);
		}
	}
}
