/*
 * Plain data holder pairing a numeric id and name with an attempt count.
 */
namespace Achievements
{
	public class AttemptRecord
	{
		public int Attempts;
		public int Id;
		public string Name;
	}
}
