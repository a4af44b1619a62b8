/*
 * Plain record for one daily check-in entry: id, goods, number and status.
 */
namespace BrateLix.Scene.DialyCheck
{
	public class DialyCheckVO
	{
		public int id;

		public int goods;

		public int num;

		public int status;
	}
}
