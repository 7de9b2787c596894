/*
 * Plain data holder for a named stage: level, attempts, rank, ratio, decimal price and descriptive
 * strings.
 */
namespace Achievements
{
	public class StageRecord
	{
		public int Level;
		public int Attempts;
		public int Id;
		public string Description;
		public decimal Price;
		public int Rank;
		public double Ratio;
		public string ImagePath;
		public string Subtitle;
		public string Category;
		public string Name;
	}
}
