/*
 * Chat user record that PersonModel stores by id; the constructor gives zero or empty defaults and
 * a new, empty data list.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.Chat.Model.Vo
{
	public class UserChatInfo
	{
		public int id;

		public string name;

		public int career;

		public int sex;

		public bool state;

		public List<string> data;

		public UserChatInfo()
		{
			this.id = 0;
			this.name = string.Empty;
			this.career = 0;
			this.sex = 0;
			this.state = false;
			this.data = new List<string>();
		}
	}
}
