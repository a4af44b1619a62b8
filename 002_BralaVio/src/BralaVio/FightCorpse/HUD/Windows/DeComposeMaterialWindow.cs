/*
 * Shows the materials a decomposition yields in a fixed grid of sixteen slots. OnAwake sets the
 * localized captions and builds the slots once. ShowSelGoodsList clears the slots and refills them
 * from a dictionary, and each filled slot opens a goods tip when tapped.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.Material;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 材料分解窗口
	/// </summary>
	public class DeComposeMaterialWindow : BaseWindow
	{
	
		public Transform listTr;

		private List<GameObject> selGoodsUIList = new List<GameObject>();

		public override void OnAwake ()
		{
			base.transform.FindChild("Anchor/SelGoodsContent/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_60");
			base.transform.FindChild("bg/decomTitle/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_61");
			base.OnAwake ();
			int x = 0;
			int y = 0;
			for(int i = 0; i < 16; i ++){
				GameObject go = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
				Transform tr = go.transform;
				x = i % 4;
				y = i / 4;
				tr.parent = listTr;
				// Four slots per row, 96 units apart; slot 5 gets x 1, y 1 and sits at (96, -96).
				tr.localPosition = new Vector3(x * 96, -y * 96, 0);
				tr.localScale = Vector3.one;
				go.AddComponent<UIEventListener>();
				selGoodsUIList.Add(go);
			}
		}
		public override void OnStart ()
		{
			NewStepManager.Instance.CheckNewStep();
			base.OnStart();
			AudioVO vo = SoundsManager.Instance.GetAudioVoById(1139);
			AudioManager.Instance.PlaySound(vo,this.gameObject);	
		}

		/// <summary>
		/// Shows the sel goods list.
		/// </summary>
		public void ShowSelGoodsList(Dictionary<int,MaterialDeComposeVO> dic)
		{
			// Every slot is blanked and unhooked first, so slots past the new entries show nothing
			// and ignore taps.
			for(int i = 0;i < selGoodsUIList.Count;i ++)
			{
				Transform tr = selGoodsUIList[i].transform;
				EquipUtils.ShowStar(tr,null);
				tr.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
				tr.FindChild("labCount").GetComponent<UILabel>().text = string.Empty;
				tr.FindChild("labID").GetComponent<UILabel>().text = string.Empty;
				tr.GetComponent<UIEventListener>().onClick = null;
			}

			int index = 0;
			// Entries fill slots in dictionary order, one per slot, so the dictionary must hold no
			// more entries than the sixteen slots.
			foreach(MaterialDeComposeVO vo in dic.Values)
			{
				GoodsBasic goodVo =  GoodsListManage.Instance.getBasicGood(vo.goods_id);	
				Transform tr = selGoodsUIList[index].transform;
				// The goods id stored as the object name is what OnShowMaterialTip parses back on
				// a tap.
				tr.name = vo.goods_id.ToString();
				tr.FindChild("icon").GetComponent<UITexture>().mainTexture = goodVo.goodsIcon();
				tr.FindChild("labCount").GetComponent<UILabel>().text = vo.num.ToString();
				tr.GetComponent<UIEventListener>().onClick = OnShowMaterialTip;
				index ++;
			}
		}

		private void OnShowMaterialTip(GameObject btn)
		{
			int goodsId = int.Parse(btn.name);
			EquipUtils.ShowGoodsTipsByGoodsId(goodsId);	
		}
	}
}
