/*
 * Turns numeric goods type codes into category labels. Type 10 is resolved by subtype through a
 * switch, and every other type uses a table filled in the constructor.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
namespace BrateLix.Scene.BackPack
{
	public class GoodsSortList
	{
		public int ss;
		/// <summary>
		/// Built eagerly, so the table is ready before any caller uses instance.
		/// </summary>
		public static GoodsSortList instance = new GoodsSortList();
		private Dictionary<int, String> _goodsSort = new Dictionary<int, String>();
		public GoodsSortList()
		{
			init();
		}
		private void init()
		{
			_goodsSort[10] = "装备类";
			_goodsSort[15] = "宝石类";
			_goodsSort[20] = "护符类";
			_goodsSort[25] = "丹药类";
			_goodsSort[30] = "灵兽坐骑类";
			_goodsSort[35] = "任务类";
			_goodsSort[40] = "技能类";
			_goodsSort[45] = "生产材料类";
			_goodsSort[50] = "经脉类";
			_goodsSort[80] = "其他类";
			_goodsSort[81] = "庄园类";
			_goodsSort[82] = "八神珠";
			_goodsSort[83] = "神器类";
		}
		/// <summary>
		/// For type 10, an unlisted subtype returns an empty string, not the fallback label. For
		/// example, subtype 8 gives "", while subtypes 20 and 23 share one label. Other types
		/// missing from the table get the "无类别" fallback.
		/// </summary>
		public String getSort(int type, int subType)
		{
			if(type == 10)
			{
				String key = string.Empty;
				switch(subType)
				{
					case 9:
						key = "神弓类";
						break;
					case 10:
						key = "血斧类";
						break;
					case 11:
						key = "魔匕类";
						break;
					case 12:
						key = "天剑类";
						break;
					case 13:
						key = "仙琴类";
						break;
					case 14:
						key = "护腕类"; 
						break;
					case 15:
						key = "护手类"; 
						break;
					case 16:
						key = "裤子类"; 
						break;
					case 17:
						key = "鞋子类"; 
						break;
					case 18:
						key = "腰带类"; 
						break;
					case 19:
						key = "衣服类";
						break;
					case 20:
					case 23:
						key = "戒指类";
						break;
					case 21:
						key = "饰品类";
						break;
					case 22:
						key = "坐骑类";
						break;
					case 24:
						key = "时装类";
						break;
					case 25:
						key = "婚戒类";
						break;
					case 26:
						key = "法宝时装";
						break;
					case 27:
						key = "挂饰时装";
						break;
				}
				return key;
			}
			if (!_goodsSort.ContainsKey(type))
				return "无类别";
			return _goodsSort[type];
		}
	}
}
