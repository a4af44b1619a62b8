using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// Shows a dungeon's info panel: its name, description, one drop icon and an icon for each
	/// listed monster. Show fills everything from the map and city records. btnInit closes the
	/// panel and requests entering that map, and btnClose only closes it. Closing always notifies
	/// DelegateFuben after the base close.
	/// </summary>
	public class FubenMsgPanel : BaseWindow
	{
		public UILabel labTitle;
		public UILabel labMp;
		public UILabel labMsg;
		public GameObject btnInit;
		public GameObject btnClose;
		public GameObject btnClean;
		public Transform boxMonster;
		public UITexture imgDrop;

		private MapVO _map;
		private CityVO _cityVO;
		private DropVO _drop;
		private string[] msts;
		private MonsterVo mstVO;
		private GameObject mstObj;
		private Transform mstTrans;
		private string mst = string.Empty;
		/// <summary>
		/// Reused for each monster icon; only x changes, so all icons share y = -90.
		/// </summary>
		private Vector3 pos = new Vector3(-390, -90, 0);

		private void Awake()
		{
			transform.FindChild("labTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_167");
			transform.FindChild("btnInit/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_168");
			transform.FindChild("labDrop").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_169");
			transform.FindChild("btnClean/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_170");

			// All three buttons share ClickHandler, which tells them apart by GameObject name, so
			// the names in the prefab must match the strings checked there.
			btnInit.AddComponent<UIEventListener>().onClick = ClickHandler;
			btnClean.AddComponent<UIEventListener>().onClick = ClickHandler;
			btnClose.AddComponent<UIEventListener>().onClick = ClickHandler;
		}

		public void Show(CityVO cityVO, MapVO vo)
		{
			_cityVO = cityVO;
			_map = vo;
			labTitle.text = _map.name;
			labMp.text = "20/100";
			labMsg.text = _map.msg;
			_drop = DropManager.Instance.GetDropVOById(_map.dropid);
			if (_drop != null)
			{
				// Every drop marked isshow with known goods data overwrites the texture, so the
				// last such item in the list is the one shown.
				foreach (ItemVO item in _drop.items)
				{
					if (item.isshow.Equals(1))
					{
						GoodsBasic basic = GoodsListManage.Instance.getBasicGood(item.goods_id);
						if (basic != null)
						{
							imgDrop.mainTexture = basic.goodsIcon();
						}
					}
				}
			}

			// showMonster is a comma-separated list of monster ids; an empty or non-numeric entry
			// makes int.Parse throw. Ids with no monster record are skipped but still use a slot.
			msts = _map.showMonster.Split(',');
			for (int i = 0; i < msts.Length; i++)
			{
				mst = msts[i];
				mstVO = MonsterManager.Instance.GetMonsterVo(int.Parse(mst));
				if (mstVO != null)
				{
					mstObj = ResourcesManager.Instance.InstantiateHUDObject("FuBenMstItem");
					mstTrans = mstObj.transform;
					mstTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadTexture("mstIcon/" + mstVO.icon);
					mstTrans.parent = boxMonster;
					mstTrans.localScale = Vector3.one;
					// Icons are 120 units apart from x = -390: the third entry (i = 2) sits at
					// -150.
					pos.x = -390 + i * 120;
					mstTrans.localPosition = pos;
				}
			}
		}

		public override void OnClose(GameObject button)
		{
			base.OnClose(button);
			DelegateFuben.Instance.RunClose();
		}

		private void ClickHandler(GameObject go)
		{
			if (go.name == "btnInit")
			{
				// The panel closes, and DelegateFuben runs, before the scene request is sent.
				OnClose(go);
				SceneManager.Instance.RequestEnterScence(_cityVO.id, _map.id);

			}
			else if (go.name == "btnClean")
			{
			}
			else if (go.name == "btnClose")
			{
				OnClose(go);
			}
		}
	}
}
