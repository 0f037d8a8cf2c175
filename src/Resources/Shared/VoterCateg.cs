/*
 * Describes a voter category, by default with ID -1, the name General and weight 1.
 */
namespace GarreLix.Resources.Shared
{
	public class VoterCateg
	{
		public int		ID=-1;
		public string	Name="General";
		public decimal	Weight=1;
	}
}
