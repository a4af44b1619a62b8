namespace BrateLix.Scene.VO.Challenge
{
	public class PlayerChallengeInfoVO
	{
		public int wave;
		public int score;
		public int rank;
		public int sum_times;
		public int left_times;
		public int total_times;
		public int last_time;//seconds until the next try is restored
	}
}
