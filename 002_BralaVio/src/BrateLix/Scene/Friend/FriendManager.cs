/*
 * Keeps the friend, apply and recommended lists from server replies and sends friend requests.
 * Replies with commands 15600 to 15602 are all read as SCMD15600 and routed by their type field.
 * Friend-list updates are merged into friendList and then re-ordered by level. A recommended list
 * replaces recommList whole.
 */
using System;
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Friend
{
	public class FriendManager : BaseManager
	{
		private static FriendManager _instance;

		public static float followDistance = 2f;

		public static int FRIEND_MAX_COUNT = 50;

		public Dictionary<int, FriendVO> friendList = new Dictionary<int, FriendVO>();

		public Dictionary<int, FriendVO> applyList = new Dictionary<int, FriendVO>();

		public List<FriendVO> recommList = new List<FriendVO>();

		public FriendVO fightFriendVO;

		private PlayerBaseVo _otherPlayerBaseVO;

		public PlayerBaseVo OtherPlayerBaseVO
		{
			get
			{
				return this._otherPlayerBaseVO;
			}
			set
			{
				this._otherPlayerBaseVO = value;
			}
		}

		public static FriendManager Instance
		{
			get
			{
				if (FriendManager._instance == null)
				{
					FriendManager._instance = new FriendManager();
				}
				return FriendManager._instance;
			}
		}

		public override void OnStartGame()
		{
			base.OnStartGame();
		}

		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			int num = cmd;
			switch (num)
			{
			case 15600:
			case 15601:
			case 15602:
				this.OnServerCallBack((SCMD15600)data);
				break;
			}
		}

		private void OnServerCallBack(SCMD15600 data)
		{
			// Type 0 is FriendDataType.FRIEND_LIST and 3 is RECOMM_LIST; search (1) and apply (2)
			// replies are ignored here.
			if (data.type == 0)
			{
				this.UpdateFriendList(data.userList);
			}
			else if (data.type == 3)
			{
				this.recommList = data.userList;
			}
		}

		public void UpdateFriendList(List<FriendVO> list)
		{
			foreach (FriendVO current in list)
			{
				// Merge rule per entry: a new id with state 0 is added, and state 1 removes the
				// id. Any other case overwrites. The indexer also adds, so a new id with state 2
				// is inserted too.
				if (!this.friendList.ContainsKey(current.player_id) && current.state == 0)
				{
					this.friendList.Add(current.player_id, current);
				}
				else if (current.state == 1)
				{
					this.friendList.Remove(current.player_id);
				}
				else
				{
					this.friendList[current.player_id] = current;
				}
			}
			this.ReSetFriendVOrder();
		}

		/// <summary>
		/// Copies the values out, sorts them with higher levels first and re-adds them, so the
		/// dictionary is refilled in that sorted order.
		/// </summary>
		private void ReSetFriendVOrder()
		{
			List<FriendVO> list = new List<FriendVO>();
			foreach (FriendVO current in this.friendList.Values)
			{
				list.Add(current);
			}
			list.Sort(new Comparison<FriendVO>(FriendManager.SortCompare));
			this.friendList.Clear();
			foreach (FriendVO current2 in list)
			{
				this.friendList.Add(current2.player_id, current2);
			}
		}

		private static int SortCompare(FriendVO friendVO1, FriendVO friendVO2)
		{
			int result = 0;
			if (friendVO1.level > friendVO2.level)
			{
				result = -1;
			}
			else if (friendVO1.level < friendVO2.level)
			{
				result = 1;
			}
			return result;
		}

		public void UpdateFriendApplyList(List<FriendVO> list)
		{
			foreach (FriendVO current in list)
			{
				// Unlike friendList, a new id is added whatever its state; state 1 or 2 only
				// removes an id already present.
				if (!this.applyList.ContainsKey(current.player_id))
				{
					this.applyList.Add(current.player_id, current);
				}
				else if (current.state == 1 || current.state == 2)
				{
					this.applyList.Remove(current.player_id);
				}
				else
				{
					this.applyList[current.player_id] = current;
				}
			}
		}

		public void GetUserList(int type)
		{
			CCMD15600 cCMD = new CCMD15600();
			cCMD.type = type;
			this.SendDataToServer(15600, cCMD);
		}

		public void ApplyAddFriend(int uid)
		{
			CCMD15602 cCMD = new CCMD15602();
			cCMD.uid = uid;
			this.SendDataToServer(15602, cCMD);
		}
	}
}
