/*
 * Integer scene type codes, from -1 for the start scene up to 4.
 */
namespace BrateLix.Scene
{
	public class GameSenceType
	{
		public const int START_SENCE = -1;

		public const int CITY_SENCE = 0;

		public const int MMO_SENCE = 1;

		public const int ARENA_SENCE = 2;

		public const int CHALLENGE_SENCE = 3;

		public const int LIMIT_MMO_SENCE = 4;
	}
}
