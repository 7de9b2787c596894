/*
 * Plain data holder for a named, identified message with integer start and end values.
 */
namespace Achievements
{
	public class EventRecord
	{
		public int Id;
		public string Message;
		public int Start;
		public int End;
		public string Name;
	}
}
