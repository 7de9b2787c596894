/*
 * Exposes a RecordState's Value and Text as read-only properties that read the public Data field
 * on every access.
 */
namespace Achievements
{
	public class RecordWrapper
	{
		/// <summary>
		/// Reassigning Data immediately changes what Value and Text return.
		/// </summary>
		public RecordState Data = new RecordState();

		public int Value
		{
			get { return this.Data.Value; }
		}

		public string Text
		{
			get { return this.Data.Text; }
		}
	}
}
