/*
 * Numeric codes for the three dungeon difficulty levels, normal to difficult.
 */
namespace BrateLix.Scene.Map
{
	public class FUBEN_LEVEL
	{
		public const int NORMAL = 1;

		public const int MIDDLE = 2;

		public const int DIFFICULT = 3;
	}
}
