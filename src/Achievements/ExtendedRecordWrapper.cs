/*
 * Adds no members of its own; instances behave exactly like RecordWrapper, exposing Data, Value
 * and Text.
 */
namespace Achievements
{
	public class ExtendedRecordWrapper : RecordWrapper
	{
	}
}
