/*
 * Keeps the player's item state in memory and sorts it. InitData loads three static tables: goods
 * definitions, equipment properties and collection ("TuJian") entries. It must run before
 * UpdateGoodsInfo, because every incoming item is checked against the goods definitions and copies
 * its type, subtype and name from them. Items are held in one master dictionary keyed by instance
 * id, and backpack and equipped items are also indexed in two subset dictionaries that hold the
 * same GoodsInfo objects. Each change rebuilds the affected dictionaries in SortCompare order.
 * Seeing an item also marks its matching collection entry as open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;
using BrateLix.LocalData;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;

namespace BrateLix.Scene.BackPack
{
	public class GoodsListManage
	{
		private Dictionary<int, GoodsBasic> _goodsBasicObj;
		private Dictionary<string, EquipPropertyVo> _equipPropertyList;
		/// <summary>
		/// Every known item instance, keyed by GoodsInfo.id (the instance id, not the goods_id
		/// type).
		/// </summary>
		private Dictionary<int, GoodsInfo> _goodsList = new Dictionary<int, GoodsInfo>();
		private Dictionary<int, GoodsInfo> _wareHouseList = new Dictionary<int, GoodsInfo>();
		private Dictionary<int, GoodsInfo> _curEquipGoodsList = new Dictionary<int, GoodsInfo>();
		/// <summary>
		/// Subset of _goodsList with location BackPack; it shares the same GoodsInfo objects.
		/// </summary>
		private Dictionary<int, GoodsInfo> _backPackGoodsList = new Dictionary<int, GoodsInfo>();
		private List<TrainGoodsVO> _trainGoodsList = new List<TrainGoodsVO>();
		/// <summary>
		/// Keyed by "goods_id_star"; InitData replaces this dictionary wholesale, which discards
		/// any status set earlier.
		/// </summary>
		private Dictionary<string, TuJianVO> _tuJianVODic = new Dictionary<string, TuJianVO>();
		public static readonly GoodsListManage Instance = new GoodsListManage();

		public Dictionary<int, GoodsBasic> goodsBasic 
		{
			get { return _goodsBasicObj; }
			set { _goodsBasicObj = value; } 
		}

		/// <summary>
		/// Merges a server batch into the lists. Entries whose goods_id has no definition are
		/// skipped entirely, with no list update and no collection check. A goods_id repeated later
		/// in the same batch goes through the existing-item branch.
		/// </summary>
		public void UpdateGoodsInfo(List<GoodsInfo> arr) 
		{
			for (int i = arr.Count, j = 0; j < i; j++) 
			{
				GoodsInfo goodsInfo = arr[j];
				if(!goodsBasic.ContainsKey(goodsInfo.goods_id)) continue;
				
				GoodsBasic info = goodsBasic[goodsInfo.goods_id];
				goodsInfo.type = info.type;
				// Maps type to display order rank: 1→0, 2→1, 6→2, 7→3, 8→4, 3→5, 4→6. For example,
				// a type 3 item gets rank 5 and sorts after a type 8 item. Any other type keeps
				// whatever ordertype the object already carried.
				if (goodsInfo.type == 1) 
				{
					goodsInfo.ordertype = 0;
				}else if (goodsInfo.type == 2) 
				{
					goodsInfo.ordertype = 1;
				}else if (goodsInfo.type == 6) 
				{
					goodsInfo.ordertype = 2;
				}else if (goodsInfo.type == 7) 
				{
					goodsInfo.ordertype = 3;
				}else if (goodsInfo.type == 8) 
				{
					goodsInfo.ordertype = 4;
				}else if (goodsInfo.type == 3) 
				{
					goodsInfo.ordertype = 5;
				}else if (goodsInfo.type == 4)
				{
					goodsInfo.ordertype = 6;
				}
				goodsInfo.subtype = info.subtype;
				goodsInfo.name = info.goods_name;
				
				if(_goodsList.ContainsKey(goodsInfo.id) ) 
				{
					// A live item (positive count and location not -1) replaces the stored object.
					// The subset lists are then patched so they point at the new instance.
					if(goodsInfo.num > 0 && goodsInfo.location != -1)
					{
						_goodsList[goodsInfo.id] = goodsInfo;
						
						if(_backPackGoodsList.ContainsKey(goodsInfo.id)) 
						{
							// An item moved to Parting leaves the backpack. Any other location
							// keeps it there with the new object, even a location other than
							// BackPack.
							if(goodsInfo.location == GoodsLocation.Parting)
							{
								_backPackGoodsList.Remove(goodsInfo.id);
							}
							else
							{
								_backPackGoodsList[goodsInfo.id] = goodsInfo;
							}
						}
						else if(goodsInfo.location == GoodsLocation.BackPack)
						{
							_backPackGoodsList.Add(goodsInfo.id, goodsInfo);
						}
						
						// The equipped list is only refreshed, never added to, here. Items are
						// newly equipped through the new-item branch or OnEquipment.
						if(_curEquipGoodsList.ContainsKey(goodsInfo.id)) 
						{
							_curEquipGoodsList[goodsInfo.id] = goodsInfo;
						}
					}
					else
					{
						// A used-up or removed item leaves both subset lists. The old object stays
						// in _goodsList.
						if(_backPackGoodsList.ContainsKey(goodsInfo.id)) 
						{
							_backPackGoodsList.Remove(goodsInfo.id);
						}
						if(_curEquipGoodsList.ContainsKey(goodsInfo.id)) 
						{				
							_curEquipGoodsList.Remove(goodsInfo.id);
						}
					}
				}
				else 
				{
					// First sighting: Add throws if the id is already in the backpack or equipped
					// list, so those lists must stay subsets of _goodsList.
					_goodsList.Add(goodsInfo.id, goodsInfo);
					if(goodsInfo.location == GoodsLocation.BackPack) 
					{
						_backPackGoodsList.Add(goodsInfo.id, goodsInfo);
					}
					else if (goodsInfo.location == GoodsLocation.Equiping)
					{
						_curEquipGoodsList.Add(goodsInfo.id, goodsInfo);
					}
				}
				CheckTuJian(goodsInfo);
			}
			
			// All three dictionaries are rebuilt once after the whole batch, not once per item.
			ReSetGoodsOrder(_goodsList);
			ReSetGoodsOrder(_backPackGoodsList);
			ReSetGoodsOrder(_curEquipGoodsList);
		}
		
		/// <summary>
		/// Copies the values out, sorts them with SortCompare, then clears the dictionary and
		/// re-inserts the entries in sorted order. Callers that enumerate the dictionary afterwards
		/// see that sequence.
		/// </summary>
		private void ReSetGoodsOrder(Dictionary<int, GoodsInfo> dic)
		{
			List<GoodsInfo> goodsInfoList = new List<GoodsInfo>();
			
			var goodItem = dic.Values.GetEnumerator();
			while(goodItem.MoveNext())
			{
				GoodsInfo goodsInfo = goodItem.Current;
				goodsInfoList.Add(goodsInfo);
			}
			
			goodsInfoList.Sort(SortCompare);
			dic.Clear();
			
			var goodItemNew = goodsInfoList.GetEnumerator();
			while(goodItemNew.MoveNext())
			{
				GoodsInfo goodsInfo = goodItemNew.Current;
				dic.Add(goodsInfo.id, goodsInfo);
			}
		}
		
		/// <summary>
		/// Returns a sorted copy; the caller's list is left unchanged.
		/// </summary>
		public List<GoodsInfo> Ordergoods(List<GoodsInfo> list) 
		{
			List<GoodsInfo> newList = new List<GoodsInfo>();
			
			var goodItem = list.GetEnumerator();
			while(goodItem.MoveNext())
			{
				GoodsInfo goodsInfo = goodItem.Current;
				newList.Add(goodsInfo);
			}
			newList.Sort(SortCompare);
			return newList;
		}
		
		/// <summary>
		/// Orders by location ascending, then ordertype ascending, then star, stren_num, quality
		/// and goods_id, each descending. Example: same location and ordertype, star 3 versus star
		/// 2 gives -1, so the 3-star item comes first. The result is 0 only when all six keys tie.
		/// </summary>
		private static int SortCompare(GoodsInfo goodsInfo1, GoodsInfo goodsInfo2) 
		{
			int result = 1;
			if (goodsInfo1.location < goodsInfo2.location) 
			{
				result = -1;
			}
			else if (goodsInfo1.location == goodsInfo2.location) 
			{
				if (goodsInfo1.ordertype < goodsInfo2.ordertype) 
				{
					result = -1;
				}
				else if (goodsInfo1.ordertype == goodsInfo2.ordertype) 
				{
					if (goodsInfo1.star > goodsInfo2.star) 
					{
						result = -1;
					}
					else if (goodsInfo1.star == goodsInfo2.star) 
					{
						if (goodsInfo1.stren_num > goodsInfo2.stren_num)
						{
							result = -1;
						}
						else if (goodsInfo1.stren_num == goodsInfo2.stren_num) 
						{
							if (goodsInfo1.quality > goodsInfo2.quality) 
							{
								result = -1;
							}
							else if (goodsInfo1.quality == goodsInfo2.quality && goodsInfo1.goods_id > goodsInfo2.goods_id) 
							{
								result = -1;
							}
							else if (goodsInfo1.quality == goodsInfo2.quality && goodsInfo1.goods_id == goodsInfo2.goods_id) 
							{
								result = 0;
							}
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Stores the caller's list itself, so later changes the caller makes to it show through
		/// TrainGoods.
		/// </summary>
		public void updateTrainGoods(List<TrainGoodsVO> list) 
		{
			_trainGoodsList = list;
		}
		
		public List<TrainGoodsVO> TrainGoods
		{
			get { return _trainGoodsList; }
		}
		
		public Dictionary<int, GoodsInfo> GoodsList 
		{
			get { return _goodsList; }
		}
		
		// 背包领域的数据列表
		public Dictionary<int, GoodsInfo> BackPackGoodsList 
		{
			get { return _backPackGoodsList; }
		}

		// 当前装备列表
		public Dictionary<int, GoodsInfo> CurEquipGoodsList
		{
			get { return _curEquipGoodsList; }
		}

		public Dictionary<string, TuJianVO> TuJianVODic 
		{
			get { return _tuJianVODic; }
		}

		/// <summary>
		/// Each table is a protobuf-serialized dictionary read from local data. Call this before
		/// UpdateGoodsInfo, MakeGoodsInfoByTypeId or the lookups, which dereference these fields.
		/// </summary>
		public void InitData() 
		{
			// 读取道具的基础表
			using (Stream input = LocalDataManager.Instance.LoadProtoBufFile("goodsBasic.txt"))
			{
				_goodsBasicObj = Serializer.Deserialize<Dictionary<int, GoodsBasic>>(input);
				input.Close();
				input.Dispose();
			}
			
			// 读取装备属性的基础表
			using (Stream input = LocalDataManager.Instance.LoadProtoBufFile("equipproperty.txt"))
			{
				_equipPropertyList = Serializer.Deserialize<Dictionary<string, EquipPropertyVo>>(input);
				input.Close();
				input.Dispose();
			}
			
			// 图鉴的基础数据
			using (Stream input = LocalDataManager.Instance.LoadProtoBufFile("tujian.txt"))
			{
				_tuJianVODic = Serializer.Deserialize<Dictionary<string, TuJianVO>>(input);
				input.Close();
				input.Dispose();
			}
		}
		
		/// <summary>
		/// Returns null for an unknown name rather than throwing.
		/// </summary>
		public EquipPropertyVo getEquipProperty(string name) 
		{
			if(_equipPropertyList.ContainsKey(name)) return _equipPropertyList[name];
			return null;
		}
		
		public GoodsBasic getBasicGood(int typeID) 
		{
			if(_goodsBasicObj.ContainsKey(typeID)) return _goodsBasicObj[typeID]; 
			return null;
		}
		
		/// <summary>
		/// Looks up by instance id; returns null when the item is not held.
		/// </summary>
		public GoodsInfo getGoodsInfo(int id) 
		{
			if(!_goodsList.ContainsKey(id)) return null;
			return _goodsList[id]; 
		}
		
		public Dictionary<int, GoodsInfo> wareHouseList 
		{
			get { return _wareHouseList; }
		}
		
		/// <summary>
		/// The indexer throws KeyNotFoundException when the index is not present.
		/// </summary>
		public GoodsInfo getWareHouse(int index) 
		{
			return _wareHouseList[index]; 
		}

		public Dictionary<int, GoodsInfo> wareHouseListArr 
		{
			get { return _wareHouseList; }
		}
		
		public List<GoodsInfo> getWeaponGoodsArr()
		{
			return new List<GoodsInfo>();
		}
		
		/// <summary>
		/// Returns the first backpack stack with this goods_id in the current sorted order, or null
		/// if there is none.
		/// </summary>
		public GoodsInfo getOneTypeGoods(int goods_id) 
		{
			var goodItem = _backPackGoodsList.Values.GetEnumerator();
			while(goodItem.MoveNext())
			{
				GoodsInfo goodsInfo = goodItem.Current;
				
				if (goodsInfo.goods_id == goods_id)
				{
					return goodsInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Sums over every backpack stack of one goods type; for example, stacks of 5 and 3 give 8.
		/// </summary>
		public int GoodsNumByGoodsId(int goods_id)
		{
			int num = 0;
			var goodItem = _backPackGoodsList.Values.GetEnumerator();
			while(goodItem.MoveNext())
			{
				GoodsInfo goodsInfo = goodItem.Current;
				
				if (goodsInfo.goods_id == goods_id)
				{
					num += goodsInfo.num;
				}
			}
			
			return num;
		}
		
		/// <summary>
		/// The key is the instance id, so this counts only that one stack.
		/// </summary>
		public int GetGoodsCount(int key) 
		{
			if (_backPackGoodsList.ContainsKey(key))
				return _backPackGoodsList[key].num;
			return 0;
		}
		
		/// <summary>
		/// Precondition: id must be in _goodsList and not already equipped, otherwise the indexer
		/// or Add throws. The previously equipped item, if known, is moved back into the backpack.
		/// </summary>
		public void OnEquipment(int id, int oldId) 
		{
			GoodsInfo goodsInfo = _goodsList[id];
			goodsInfo.location = GoodsLocation.Equiping;
			
			if(_curEquipGoodsList.ContainsKey(oldId))
				_curEquipGoodsList.Remove(oldId);

			_curEquipGoodsList.Add(id, goodsInfo);
			_backPackGoodsList.Remove(id);
			
			if(_goodsList.ContainsKey(oldId)) 
			{
				goodsInfo = _goodsList[oldId];
				goodsInfo.location = GoodsLocation.BackPack;
				
				if(!_backPackGoodsList.ContainsKey(oldId))
				{
					_backPackGoodsList.Add(oldId, goodsInfo);
				}
				else
				{
					_backPackGoodsList[oldId] = goodsInfo;
				}
			}
			
			// The equipped list is not re-sorted here.
			ReSetGoodsOrder(_goodsList);
			ReSetGoodsOrder(_backPackGoodsList);
		}
		
		/// <summary>
		/// Precondition: id is in _goodsList and not already in the backpack, because Add throws on
		/// a duplicate key.
		/// </summary>
		public void OnUnEquipment(int id) 
		{
			GoodsInfo goodsInfo = _goodsList[id];
			goodsInfo.location = GoodsLocation.BackPack;

			if(_curEquipGoodsList.ContainsKey(id))
				_curEquipGoodsList.Remove(id);
			
			_backPackGoodsList.Add(id, goodsInfo);
			
			ReSetGoodsOrder(_goodsList);
			ReSetGoodsOrder(_backPackGoodsList);
		}
		
		/// <summary>
		/// Passing -1 for type or subtype matches any value. Equipped items are listed first, then
		/// backpack items, each in their stored order.
		/// </summary>
		public List<GoodsInfo> GetGoodsIds(int type, int subtype)
		{
			List<GoodsInfo> goodsIdList = new List<GoodsInfo>();
			
			var goodItem = _curEquipGoodsList.Values.GetEnumerator();
			while(goodItem.MoveNext())
			{
				GoodsInfo goodsInfo = goodItem.Current;

				if(type == -1 || goodsInfo.type == type)
				{
					if(subtype == -1 || goodsInfo.subtype == subtype)
					{
						goodsIdList.Add(goodsInfo);
					}
				}
			}
			
			var goodItemBackPack = _backPackGoodsList.Values.GetEnumerator();
			while(goodItemBackPack.MoveNext())
			{
				GoodsInfo goodsInfo = goodItemBackPack.Current;
				
				if(type == -1 || goodsInfo.type == type)
				{
					if(subtype == -1 || goodsInfo.subtype == subtype)
					{
						goodsIdList.Add(goodsInfo);
					}
				}
			}
			return goodsIdList;
		}
		
		/// <summary>
		/// Builds a fresh item from the definition table only, with no instance id or count set.
		/// Returns null for an unknown goods_id.
		/// </summary>
		public GoodsInfo MakeGoodsInfoByTypeId(int goods_id) 
		{
			GoodsInfo goodsInfo = new GoodsInfo();//定义一个商品，用于装备，合成，以及上架，根据预设属性赋值
			GoodsBasic item = getBasicGood(goods_id);
			if (item == null) 
			{
				return null;
			}
			goodsInfo.name = item.goods_name;
			goodsInfo.type = item.type;
			goodsInfo.subtype = item.subtype;
			goodsInfo.goods_id = goods_id;
			goodsInfo.level = item.level; //需等级
			goodsInfo.hp = item.baseHP;
			goodsInfo.def = item.baseDef;	
			goodsInfo.hit = item.baseDex; 
			goodsInfo.dodge = item.baseDodge; 
			goodsInfo.crit = item.crit; 
			goodsInfo.ten = item.baseTenacity; 
			goodsInfo.speed = item.baseSpeed;
			goodsInfo.attack = item.baseAttack;
			goodsInfo.weapon_speed = item.baseRate;
			// Range is floored, so a range of 3.7 gives an attack distance of 3.
			goodsInfo.att_distan = Mathf.FloorToInt(item.range);
			goodsInfo.penetration = item.penetration;
			goodsInfo.bullet_num = item.baseClip;
			goodsInfo.parts = string.Empty;
			goodsInfo.holes = string.Empty;
			goodsInfo.newPolishPro = string.Empty;
			goodsInfo.quality = 1; 
			if (goodsInfo.quality < 1) 
			{
				goodsInfo.quality = 1;
			}
			goodsInfo.energy = item.energy;
			return goodsInfo;
		}

		public void UpdateTuJian(List<TuJianVO> list)
		{
			string key = string.Empty;
			var goodItem = list.GetEnumerator();
			while(goodItem.MoveNext())
			{
				TuJianVO tujianInfo = goodItem.Current;
				// For example, goods_id 1001 at star 3 gives the key "1001_3". Entries with no
				// matching key are ignored.
				key = tujianInfo.goods_id.ToString() + "_" + tujianInfo.star;
				if(_tuJianVODic.ContainsKey(key)) _tuJianVODic[key].status = tujianInfo.status;
			}
		}
		
		/// <summary>
		/// Opens the collection entry for this item's goods and star. A status already at or beyond
		/// AWARD is left untouched.
		/// </summary>
		public void CheckTuJian(GoodsInfo goodsInfo)
		{
			string key = string.Empty;
			key = goodsInfo.goods_id.ToString() + "_" + goodsInfo.star;
			if(_tuJianVODic.ContainsKey(key))
			{
				if(_tuJianVODic[key].status < TUJIAN_STATUS.AWARD)
				{
					_tuJianVODic[key].status = TUJIAN_STATUS.OPEN;
				}
			}
		}
		
		public TuJianVO GetTuJianVO(string key)
		{
			if(_tuJianVODic.ContainsKey(key))
				return _tuJianVODic[key];
			return null;
		}
	}
}
