/*
 * Links backpack requests to the server's replies. GetBackPackGoods asks for bag 4 with CCMD15010,
 * and the SSCMD15010 reply only raises OnRefreshGoodsList. EquipGoods and UnEquipGoods send
 * CCMD15030 with equip set to 1 or 2. The SSCMD15030 reply updates GoodsListManage and the role's
 * base info, then notifies OnEquipGoodsCallBack and then OnRefreshGoodsList.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Characters;

namespace BrateLix.Scene.BackPack
{
	public class BagPackManager:BaseManager
	{
		public OnRefreshGoodsList OnRefreshGoodsList;
		public OnEquipGoodsDelegate OnEquipGoodsCallBack;
		
		public static BagPackManager Instance = new BagPackManager();
		
		public BagPackManager()
		{
		}
		
	    public void GetBackPackGoods()
	    {
			CCMD15010 cmd = new CCMD15010();
			cmd.a_bagId = BagType.BackPack;
	        SendDataToServer(CommandID.CCMD15010, cmd);
        }

        public override void OnReceiveServerData(int cmd,BaseCommand data)
        {
			switch(cmd)
			{
			case CommandID.SSCMD15010:
				back15010Handler((SCMD15010)data);
				break;
			case CommandID.SSCMD15030:
				EquipGoodsCallBack((SCMD15030)data);	
				break;
			}
			
        }
		
		/// <summary>
		/// 通知客户端刷新数据
		/// </summary>
		/// <param name="arr"></param>
		public void UpdateGoodsInfo(List<GoodsInfo> arr)
		{
			// The goods list is updated before listeners are notified, so they read the new data.
			GoodsListManage.Instance.UpdateGoodsInfo(arr);
			if(OnRefreshGoodsList != null)
				OnRefreshGoodsList();
		}
		
		
		//获得背包物品返回
		void back15010Handler(SCMD15010 param)
		{
			if(OnRefreshGoodsList != null)
				OnRefreshGoodsList();
		}
		
		/// <summary>
		/// 装备物品
		/// </summary>
		/// <param name="id"></param>
		public void EquipGoods(int id)
		{
			CCMD15030 cmd = new CCMD15030();
			cmd.gid = id;
			cmd.equip = 1;
			SendDataToServer(CommandID.CCMD15030,cmd);
		}
		
		/// <summary>
		/// 卸下装备
		/// </summary>
		/// <param name="id"></param>
		public void UnEquipGoods(int id)
		{
			CCMD15030 cmd = new CCMD15030();
			cmd.gid = id;
			cmd.equip = 2;
			SendDataToServer(CommandID.CCMD15030,cmd);
		}
		
		public void EquipGoodsCallBack(SCMD15030 data)
		{
			// a_type 1 means equipped: b_id replaces c_oldId, and for a gun or cloth its goods_id
			// is copied into the role's base info, while other goods types leave that info alone.
			// Any other a_type is handled as an unequip of b_id.
			if(data.a_type == 1)
			{
				GoodsListManage.Instance.OnEquipment(data.b_id, data.c_oldId);
				GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(data.b_id);
				switch(goodsInfo.type)
				{
				case GoodsType.GUN:
					RoleManager.Instance.roleBaseInfo.gunBodyId = goodsInfo.goods_id;
					break;
				case GoodsType.CLOTH:
					RoleManager.Instance.roleBaseInfo.Cloth = goodsInfo.goods_id;
					break;
				}

			}
			else
			{
				GoodsListManage.Instance.OnUnEquipment(data.b_id);
			}
			
			if(OnEquipGoodsCallBack != null)
				OnEquipGoodsCallBack(data.b_id, data.a_type == 1);
			
			if(OnRefreshGoodsList != null)
				OnRefreshGoodsList();
		}
	}
}
