/*
 * List type codes; FriendManager handles replies with type 0 (friends) and 3 (recommended).
 */
namespace BrateLix.Scene.Friend
{
	public class FriendDataType
	{
		public const int FRIEND_LIST = 0;

		public const int SEARCH_LIST = 1;

		public const int APPLY_LIST = 2;

		public const int RECOMM_LIST = 3;
	}
}
