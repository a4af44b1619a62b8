/*
 * Builds the player's weapon list by turning each weapon goods entry from the goods list manager
 * into an equipment record with its properties initialised.
 */
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
namespace BralaVio.FightCorpse.Common
{
	public class DepotManager
	{
		private static readonly DepotManager _instance = new DepotManager ();
		private List<EquipVO> _equipList;
		
		public static DepotManager Instance {
			get{ return _instance; }
		}
		
		public DepotManager ()
		{
			_equipList = new List<EquipVO> ();
		}
		
		public List<EquipVO> GetWeapoinList ()
		{
			// Every call clears and refills the same list instance, so a list returned earlier
			// changes as well.
			_equipList.Clear ();
			EquipVO vo = null;
			List<GoodsInfo> arr = GoodsListManage.Instance.getWeaponGoodsArr ();
			GoodsInfo info = null;
			for (int i = 0; i < arr.Count; i++) {
				info = arr [i];
				vo = new EquipVO ();
				vo.id = info.id;
				vo.subtype = info.subtype;
				vo.initProperties ();
				_equipList.Add (vo);
			}
			return _equipList;
		}
	}
}
