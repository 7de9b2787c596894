/*
 * Pairs a rank with a list of tag strings, initialised empty so new instances can add tags
 * immediately.
 */
using System.Collections.Generic;

namespace Achievements
{
	public class TagList
	{
		public int Rank;
		public List<string> Tags = new List<string>();
	}
}
