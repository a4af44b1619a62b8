/*
 * Draws one row of the collection screen: one goods item with five star tiers, each in its own
 * status. SetData takes five TuJianVO entries, keeps only the goods id of the first, and sets the
 * title, icon, star sprites and award button from the tier statuses. Star clicks show the goods
 * tips for that star, and the award button raises OnGetTuJianGunAwardDelegateEvent with the goods
 * id for the owning window to handle.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class TuJianGunItem : MonoBehaviour 
	{
		public UILabel labTitle;
		public GameObject btnAward;
		public UILabel labValue;
		public GameObject cashIcon;
		public UITexture weaponIcon;
		public UISprite[] starIcons;
		
		[HideInInspector]
		public GetTuJianGunAwardDelegateEvent OnGetTuJianGunAwardDelegateEvent;
		public delegate void GetTuJianGunAwardDelegateEvent(int goods_id);
		
		/// <summary>
		/// Set by SetData and used by both click handlers.
		/// </summary>
		private int goods_id;
		
		public void SetData(List<TuJianVO> list, UIScrollView scrollView)
		{
			// list must hold at least five entries and starIcons five sprites, because the loop
			// below reads indexes 0 to 4 from both.
			goods_id =  list[0].goods_id;

			GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(goods_id);
			labTitle.text = goodsBasic.goods_name;
			weaponIcon.mainTexture = goodsBasic.goodsIcon ();
			
			TuJianVO tuJianVO = null;
			UISprite starIcon = null;
			
			// The value label and cash icon start hidden and are only shown again when some tier
			// can be claimed.
			labValue.gameObject.SetActive(false);
			cashIcon.SetActive(false);
			bool hasAward = false;
			int value = 0;
			
			btnAward.transform.FindChild ("Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey("FUBEN_GET_AWARD");
			
			for(int i=0;i<5;i++)
			{
				tuJianVO = list[i];
				
				starIcon = starIcons[i];
				
				// The star's parent is named after its index so OnStarClick can recover it; the
				// third star's parent is named "2" and gives star 3.
				starIcon.transform.parent.name = i.ToString();
				starIcon.transform.parent.GetComponent<UIEventListener>().onClick = OnStarClick;
				starIcon.transform.parent.GetComponent<UIDragScrollView>().scrollView = scrollView;
				
				btnAward.GetComponent<UIDragScrollView>().scrollView = scrollView;
				
				if(tuJianVO.status == TUJIAN_STATUS.CLOSE) 
				{
					starIcon.spriteName = "staricon"+(i+1)+"_dis";
					
					starIcon.transform.parent.GetComponent<UISprite>().spriteName = "bbznk02";
				}
				else if(tuJianVO.status == TUJIAN_STATUS.OPEN)
				{
					starIcon.spriteName = "staricon"+(i+1);
					
					// Only OPEN tiers add to the claimable cash: OPEN tiers with cash 100 and 200
					// show 300. AWARD tiers are lit but add nothing.
					value += tuJianVO.cash;
					hasAward = true;
					
					starIcon.transform.parent.GetComponent<UISprite>().spriteName = "registeritk02";
				} 
				else if(tuJianVO.status == TUJIAN_STATUS.AWARD) 
				{
					starIcon.spriteName = "staricon"+(i+1);
					
					starIcon.transform.parent.GetComponent<UISprite>().spriteName = "bbznk02";
				}
			}
			
			// With nothing to claim the button is disabled and its click handler cleared, so a row
			// set again after claiming no longer fires the award event.
			if(hasAward)
			{
				btnAward.GetComponent<UIEventListener>().onClick = OnAwardClick;
				
				labValue.text = value.ToString();
				labValue.gameObject.SetActive(true);

				cashIcon.SetActive(true);
				
				btnAward.GetComponent<UIButton>().enabled = true;
				
				btnAward.transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "bt01";
				
				btnAward.transform.FindChild ("Label").GetComponent<UILabel>().gradientTop = new Color (0.9843137f, 0.9372549f, 0.4862745f);
				btnAward.transform.FindChild ("Label").GetComponent<UILabel>().gradientBottom = new Color (0.7490196f, 0.36078432f, 0f);
				
				btnAward.transform.localPosition = new Vector3(565f, -58f, 0);
			}
			else
			{
				btnAward.GetComponent<UIButton>().enabled = false;
				
				btnAward.GetComponent<UIEventListener>().onClick = null;
				
				btnAward.transform.FindChild ("Label").GetComponent<UILabel>().gradientTop = new Color (0.8666667f, 0.8745098f, 0.8862745f);
				btnAward.transform.FindChild ("Label").GetComponent<UILabel>().gradientBottom = new Color (0.42745098f, 0.42745098f, 0.42745098f);
				
				btnAward.transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "hsanniu01";
				
				btnAward.transform.localPosition = new Vector3(565f, -42f, 0);
			}
		}
		
		private void OnAwardClick (GameObject go)
		{
			if (OnGetTuJianGunAwardDelegateEvent != null)
				OnGetTuJianGunAwardDelegateEvent (goods_id);
		}
		
		private void OnStarClick (GameObject go)
		{
			// Parses the index stored in the name by SetData and turns it into a 1-based star
			// count.
			int star = int.Parse (go.name)+1;
			
			EquipUtils.ShowGoodsBasicTips (goods_id, star);
		}
	}
}
