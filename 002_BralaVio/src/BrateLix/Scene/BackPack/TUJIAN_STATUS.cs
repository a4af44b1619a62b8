/*
 * Three status codes, 0 to 2, held as static ints that can be reassigned.
 */
namespace BrateLix.Scene.BackPack
{
	public class TUJIAN_STATUS
	{
		public static int CLOSE = 0;
		public static int OPEN = 1;
		public static int AWARD = 2;
	}
}
