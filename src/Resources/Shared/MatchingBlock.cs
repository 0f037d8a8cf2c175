/*
 * Describes a matched fragment by ID, start index, length and matched text.
 */
using System;

namespace GarreLix.Resources.Shared
{
	public class MatchingBlock: IComparable
	{
		public string ID;
		public int Index;
		public int Length;
		public string match;

		/// <summary>
		/// Sorts by ascending Index. For example, 3 against 10 gives -7.
		/// </summary>
		public int CompareTo(object obj)
		{
			return this.Index-((MatchingBlock)obj).Index;
		}
	}
}
