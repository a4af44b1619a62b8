/*
 * Tracks dropped item objects in the scene and applies the effects of picking them up. Each added
 * drop gets an increasing id that links its game object, its DropItem component and the id list.
 * Removing a picked-up drop passes its ItemVO to AddDropArr, which keeps timed bonuses, restores
 * health or records the item, then raises OnDropDelegateEvent. moreAct and moreDef read the kept
 * bonuses against the current time. InitData must run before any drop is added.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.LocalData;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Common
{
	public class DropManager
	{
		private static readonly DropManager _instance = new DropManager ();
		private Dictionary<int, DropVO> _dict;
		
		public delegate void DropDelegateEvent (ItemVO vo);

		public DropDelegateEvent OnDropDelegateEvent;
		private Dictionary<int, GameObject> _dropObjs;
		private List<int> dropIds;
		public int dropId;
		private int index;
		private GameObject itemObj;
		private DropItem dropItem;
		private int count;
		private List<ItemVO> dropArr;
		private bool hasVo;

		public DropManager ()
		{
		}
		
		public void InitData ()
		{
			
			using (System.IO.Stream ms = LocalDataManager.Instance.LoadProtoBufFile ("drop.txt")) {
				_dict = Serializer.Deserialize<Dictionary<int,DropVO>> (ms);
				ms.Close ();
				ms.Dispose ();
			}
			dropIds = new List<int> ();
			_dropObjs = new Dictionary<int, GameObject> ();
		}

		public static DropManager Instance {
			
			get{ return _instance; }
			
		}
		
		public DropVO GetDropVOById (int id)
		{
			if (_dict.ContainsKey (id)) {
				return _dict [id];
			}
			return null;
		}
		
		public void AddDropItem (GameObject item, ItemVO itemVo)
		{
			if(item != null){
				// Ids start at 1 because index is incremented before use. Clean and Reset set it
				// back to 0.
				index++;
				item.tag = "Death";
				_dropObjs.Add (index, item);
				dropItem = item.GetComponent<DropItem> ();
				dropItem.id = index;
				dropItem.itemVo = itemVo;
				dropIds.Add (index);
			}
		}
		public void AddDropItem (GameObject item, DropVO dropVO)
		{
			if(item != null){
				index++;
				item.tag = "Death";
				_dropObjs.Add (index, item);
				dropItem = item.GetComponent<DropItem> ();
				dropItem.id = index;
				dropItem.dropVo = dropVO;
				dropIds.Add (index);
			}
		}

		public void RemoveDropItem (int id)
		{
			RemoveDropItem (id, true);
		}

		public Dictionary<int, GameObject> dropObjs {
			get {
				return _dropObjs;
			}
		}

		public void RemoveDropItem (int id, bool isget)
		{
			if (_dropObjs.ContainsKey (id)) {
				itemObj = _dropObjs [id];
				// Only a picked-up item reaches dropArr. With isget false the object is just
				// discarded.
				if (isget) {
					dropItem = itemObj.GetComponent<DropItem> ();
					AddDropArr (dropItem.itemVo);
				}
				_dropObjs [id] = null;
				_dropObjs.Remove (id);
				
				dropIds.Remove (id);
				UnityEngine.Object.Destroy (itemObj);
			}
		}
		
		public void Clean ()
		{
			// Walks the id list backwards because RemoveDropItem removes each id from that list
			// during the loop.
			count = dropIds.Count-1;
			for(int i=count;i>=0;i--){
				RemoveDropItem (dropIds[i],false);
			}
			index = 0;
			_dropObjs.Clear ();
			dropIds.Clear ();
		}
		
		public void Reset(){
			count = dropIds.Count-1;
			for(int i=count;i>=0;i--){
				RemoveDropItem (dropIds[i],false);
			}
			index = 0;
			_dropObjs.Clear ();
			dropIds.Clear ();
			if(dropArr != null)
			{
				dropArr.Clear();
			}

		}

		public void AddDropArr (ItemVO vo)
		{
			if (dropArr == null) {
				dropArr = new List<ItemVO> ();
			}
			// Stamps the pickup time so moreAct and moreDef can tell whether vo.time seconds have
			// passed.
			vo.gettime = Time.time;
			switch (vo.type) {
			case 1:
			case 6:
			case 7:
				dropArr.Add (vo);
				break;
			// Types 2 and 4 overwrite an existing entry with the same type and goods id instead of
			// stacking, which restarts its timer.
			case 2:
			case 4:
				GetVoInList (vo, false);
				break;
			case 3:
				// Restores num percent of max health, capped at max. For example, num 20 with
				// maxHp 500 adds 100.
				RoleManager.Instance.roleBaseInfo.hp += (int)(vo.num * RoleManager.Instance.roleBaseInfo.maxHp * 0.01f);
				if (RoleManager.Instance.roleBaseInfo.hp > RoleManager.Instance.roleBaseInfo.maxHp) {
					RoleManager.Instance.roleBaseInfo.hp = RoleManager.Instance.roleBaseInfo.maxHp;
				}
				break;
			case 5:
				break;
			}
			if (OnDropDelegateEvent != null) {
				OnDropDelegateEvent (vo);
			}
		}

		public List<ItemVO> DropList {
			get {
				return dropArr;
			}
		}
		public Dictionary<int, GameObject> DropObjs {
			get {
				return _dropObjs;
			}
		}
		public int moreAct {
			get {
				if (dropArr == null) {
					return 0;
				}
				foreach (ItemVO vo in dropArr) {
					// Only the first still-active type 4 entry counts. Its num is a percentage of
					// attack, so num 10 with attack 250 gives 25, truncated toward zero.
					if (vo.type == 4 && vo.gettime + vo.time >= Time.time) {
						return (int)(vo.num * RoleManager.Instance.roleBaseInfo.attack * 0.01f);
					}
				}
				return 0;
			}
		}
		public int moreDef {
			get {
				if (dropArr == null) {
					return 0;
				}
				foreach (ItemVO vo in dropArr) {
					// Applies the same rule as moreAct to type 2 entries, measured against
					// defence.
					if (vo.type == 2 && vo.gettime + vo.time >= Time.time) {
						return (int)(vo.num * RoleManager.Instance.roleBaseInfo.def * 0.01f);
					}
				}
				return 0;
			}
		}

		private void GetVoInList (ItemVO vo,bool isplus)
		{
			hasVo = false;
			foreach (ItemVO v in dropArr) {
				// With isplus false, every matching entry takes the new num, time and pickup time.
				// With no match, the item is added with totalNum set to num.
				if (vo.type == v.type && vo.goods_id == v.goods_id) {
					hasVo = true;
					if (isplus) {
						v.totalNum += vo.num;
					} else {
						v.num = vo.num;
						v.totalNum = vo.num;
						v.time = vo.time;
						v.gettime = vo.gettime;
					}
				}
			}
			if (!hasVo) {
				vo.totalNum = vo.num;
				dropArr.Add (vo);
			}
		}
	}
}
