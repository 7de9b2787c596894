/*
 * Mutable state holding an integer value and a text string, with a nested integer-backed
 * ResponseCode enumeration.
 */
namespace Achievements
{
	public class RecordState
	{
		public int Value;
		public string Text;

		/// <summary>
		/// Each member's underlying value equals the number in its name, covering 200, 300–321,
		/// 324–351, 400 and 500; no member is declared for 322 or 323, so casting those ints yields
		/// values with no name.
		/// </summary>
		public enum ResponseCode : int
		{
			Code200 = 200,
			Code300 = 300,
			Code301 = 301,
			Code302 = 302,
			Code303 = 303,
			Code304 = 304,
			Code305 = 305,
			Code306 = 306,
			Code307 = 307,
			Code308 = 308,
			Code309 = 309,
			Code310 = 310,
			Code311 = 311,
			Code312 = 312,
			Code313 = 313,
			Code314 = 314,
			Code315 = 315,
			Code316 = 316,
			Code317 = 317,
			Code318 = 318,
			Code319 = 319,
			Code320 = 320,
			Code321 = 321,
			Code324 = 324,
			Code325 = 325,
			Code326 = 326,
			Code327 = 327,
			Code328 = 328,
			Code329 = 329,
			Code330 = 330,
			Code331 = 331,
			Code332 = 332,
			Code333 = 333,
			Code334 = 334,
			Code335 = 335,
			Code336 = 336,
			Code337 = 337,
			Code338 = 338,
			Code339 = 339,
			Code340 = 340,
			Code341 = 341,
			Code342 = 342,
			Code343 = 343,
			Code344 = 344,
			Code345 = 345,
			Code346 = 346,
			Code347 = 347,
			Code348 = 348,
			Code349 = 349,
			Code350 = 350,
			Code351 = 351,
			Code400 = 400,
			Code500 = 500,
		}
	}
}
