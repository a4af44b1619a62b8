/*
 * Eagerly created singleton that starts the game's managers by calling Initialize on each in a
 * fixed order, scene manager first. UnInitialize tears down only the scene manager; the others are
 * not uninitialized here.
 */
using BrateLix.Scene.Arena;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Chat;
using BrateLix.Scene.DropPack;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Task;

namespace BrateLix.Scene
{
	public class GameManager
	{
		private static readonly GameManager _instance = new GameManager();

		public static GameManager Instance
		{
			get
			{
				return GameManager._instance;
			}
		}

		public void Initialize()
		{
			SceneManager.Instance.Initialize();
			TaskManager.Instance.Initialize();
			BagPackManager.Instance.Initialize();
			FriendManager.Instance.Initialize();
			ShopManager.Instance.Initialize();
			DropPackManager.Instance.Initialize();
			ChatManager.Instance.Initialize();
			ArenaManager.Instance.Initialize();
		}

		public void UnInitialize()
		{
			SceneManager.Instance.UnInitialize();
		}
	}
}
