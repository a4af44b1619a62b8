/*
 * Plain friend-list entry holding ids, nickname, sex, level, arena score, wins, state and a
 * DateTime.
 */
using System;

namespace BrateLix.Scene.VO.Friend
{
	public class FriendVO
	{
		public int id;
		public int player_id;
		public string nickname;
		public int sex;
		public int level;
		public int arena_score;
		public int win;
		public int state;
		public DateTime flight_time;
	}
}
