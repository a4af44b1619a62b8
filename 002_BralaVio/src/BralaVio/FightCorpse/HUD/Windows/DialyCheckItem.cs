/*
 * Draws one day of the daily check-in grid from a DialyCheckVO: the goods icon, the count, and a
 * state that SetData takes from status. SetCheked switches the cell to its claimed look.
 */
using UnityEngine;
using BrateLix.Scene.DialyCheck;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 每日签到 item
	/// </summary>
	public class DialyCheckItem : MonoBehaviour 
	{
		/// <summary>
		/// 物品图标
		/// </summary>
		public UITexture icon;

		/// <summary>
		/// 数量
		/// </summary>
		public UILabel labNum;

		/// <summary>
		/// The bg sprite.
		/// </summary>
		public UISprite bgSprite;

		/// <summary>
		/// 已领取图标
		/// </summary>
		public GameObject btnChecked;

		/// <summary>
		/// The dialy check vo.
		/// </summary>
		[HideInInspector]
		public DialyCheckVO dialyCheckVO;

		/// <summary>
		/// Sets the data.
		/// </summary>
		public void SetData(DialyCheckVO vo)
		{
			dialyCheckVO = vo;
			btnChecked.SetActive (false);
			GoodsBasic  goodVo = GoodsListManage.Instance.getBasicGood(dialyCheckVO.goods);
			if(goodVo!=null)
			{
				icon.mainTexture =ResourcesManager.Instance.LoadGoodsIcon (goodVo.icon);
			}else
			{
				// When the goods id has no basic record, the icon is loaded by the name "icon_"
				// plus the id.
				icon.mainTexture =ResourcesManager.Instance.LoadGoodsIcon ("icon_"+dialyCheckVO.goods);
			}

			 icon.width =106;
			icon.height =106;
			labNum.text = " x"+dialyCheckVO.num;
			GetComponent<UIButton>().enabled = false;
			// Status 1 means claimable, so the button is enabled with the icon as its tween
			// target. Status 2 is drawn as claimed. Any other status keeps the button disabled.
			if(dialyCheckVO.status == 1){
				bgSprite.spriteName = "registeritk02";
				GetComponent<UIButton>().tweenTarget = icon.gameObject;
				GetComponent<UIButton>().enabled = true;
			}else if(dialyCheckVO.status == 2){
				SetCheked();
			}
		}

		/// <summary>
		/// 设置已领取（服务器返回数据后）
		/// </summary>
		public void SetCheked()
		{
			// Removing the click handler stops a claimed cell from sending another check-in.
			UIEventListener eventListener = this.GetComponent<UIEventListener>();
			if (eventListener != null)
			{
				eventListener.onClick = null;
			}

			bgSprite.spriteName = "bbznk02";
            btnChecked.SetActive(true);
			GetComponent<UIButton>().enabled = false;
			labNum.text = " ";
			// Dims the icon with a dark tint to mark the day as claimed.
			icon.color = new Color(0.28444445f, 59f/255, 59f/255, 1f);
		}
	}
}
