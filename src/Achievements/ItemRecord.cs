/*
 * Plain data holder of an integer id plus seven free-text string fields.
 */
namespace Achievements
{
	public class ItemRecord
	{
		public int Id;
		public string Title;
		public string Summary;
		public string Url;
		public string Tag;
		public string Owner;
		public string Note;
		public string Name;
	}
}
