/*
 * Lazily created singleton manager with no logic of its own; everything it does comes from
 * BaseManager.
 */
namespace BrateLix.Scene.DropPack
{
	public class DropPackManager : BaseManager
	{
		private static DropPackManager _instance;

		public static DropPackManager Instance
		{
			get
			{
				if (DropPackManager._instance == null)
				{
					DropPackManager._instance = new DropPackManager();
				}
				return DropPackManager._instance;
			}
		}
	}
}
