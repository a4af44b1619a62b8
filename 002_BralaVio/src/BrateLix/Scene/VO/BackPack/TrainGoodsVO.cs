/*
 * A training record: hours, experience, status, and start and expiry times as ints.
 */
namespace BrateLix.Scene.VO.BackPack
{
	public class TrainGoodsVO
	{
		public int id;
		public int hour;
		public int exp;
		public int begin_time;
		public int expire_time;
		public int status;
	}
}
