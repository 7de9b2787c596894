/*
 * Plain data holder pairing an id and name with rank, ratio and seconds.
 */
namespace Achievements
{
	public class ProgressRecord
	{
		public int Id;
		public int Rank;
		public double Ratio;
		public int Seconds;
		public string Name;
	}
}
