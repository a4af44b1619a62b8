/*
 * Lazily created singleton for building backpack goods pages. creatGood passes its type and page
 * on to reBuildGoods, and curPage is public so callers can track the page being shown.
 */
using BrateLix.Core;

namespace BrateLix.Scene.BackPack
{
	public class BagCreate
	{
		private static BagCreate _instance;
		
		public int curPage;
		
		public BagCreate ()
		{
			init ();
		}
		
		private void init ()
		{
		}
		
		public static BagCreate Instance {
			get { 
				if (_instance == null) {
					_instance = new BagCreate ();
				}
				return _instance;
			}
		}
		
		
		public void creatGood (int type, int page)
		{
			reBuildGoods (type, page);
		}
		
		public void pageGood (int type, int page)
		{
			
		}
		
		private void reBuildGoods (int type, int page)
		{
			
		}
		
		public void goodisEnableSwitch (int id, bool state)
		{
			
		}
		
		public void changeDisableGoodsArr (int id, bool state)
		{
		}
		
		/// <summary>
		/// Returns false for every id, so no goods are ever reported as disabled.
		/// </summary>
		private bool checkIsDisable (int id)
		{
			return false;
		}
		
		public void swapGoods (int id1, int id2)
		{
		}
		
		
		
		public void delBagGood (int id)
		{
			
		}
	}
}
