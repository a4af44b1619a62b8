/*
 * Shows a reward popup after a dungeon: one icon per received item with its count, closed by a tap
 * anywhere. OnStart pauses all AI through the static BaseAIController.isStop, and OnClose clears
 * it again after running DOverDelegate. SetData fills the row from a goods-id to count map. When
 * isSubmit is true, closing also calls FuBenEndTimerWin.Submit. The tutorial check in OnStart only
 * runs inside a dungeon scene.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Resources;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.NewStep;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class GetGoodsWin : BaseWindow
    {
        public UILabel labTitle;
        public UILabel labMessage;
        public Transform goodsList;
        

        /// <summary>
        /// Set by SetData and read by OnClose; the one-argument SetData leaves it false.
        /// </summary>
        private bool _isSubmit;

        public GetGoodsWin() {
        }

        public override void Initialize() {
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_92");
            transform.FindChild("Anchor/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_93");
            transform.FindChild("Anchor/labTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_94");
            base.Initialize();
            // The labels are set again from different keys after base.Initialize, and these values
            // are what stay on screen.
            labTitle.text = LanguageManager.Instance.GetValueByKey("HUO_DE_JIANGLI");
            labMessage.text = LanguageManager.Instance.GetValueByKey("PRESS_CONTIUNCE");
        }

        public override void OnStart() {
			BaseAIController.isStop = true;
            base.OnStart();
            Transform clickOutSide = transform.FindChild("clickbg");
            BoxCollider boxcl = clickOutSide.GetComponent<BoxCollider>();
            // The catcher collider is sized to the screen resolution so any tap outside the items
            // reaches OnClose.
            boxcl.size = new Vector3(Screen.currentResolution.width, Screen.currentResolution.height);
            clickOutSide.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById((int) SoundsManager.AudioType.FB_OVER), gameObject);

            //战斗胜利引导
            if(SceneManager.Instance.CurrentSence.SceneType == (int)EnumSceneType.FUBEN_SCENE
                && NewStepManager.Instance.CurStep > NewStepManager.NEWSTEP_BEGIN_BET)
            {
                NewStepManager.Instance.CheckNewStep();
            }
        }

        public void SetData(Dictionary<int, int> dic) {
            SetData(dic, false);
        }

        public void SetData(Dictionary<int, int> dic,bool isSubmit) {
            _isSubmit = isSubmit;
            // A null map shows an empty popup, but _isSubmit is already stored, so closing still
            // submits.
            if (dic == null) {
                return;
            }
            WeaponItem item = null;

            int num = 0;
			bool isid;
            foreach (int id in dic.Keys) {
				isid = false;
                item = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
                item.transform.parent = goodsList.transform;

                // New items take the list's layer so the list's camera renders them.
                NGUITools.SetLayer(item.gameObject, goodsList.gameObject.layer);
                NGUITools.SetChildLayer(item.transform, goodsList.gameObject.layer);
                
   
                item.transform.localPosition = new Vector3(num * 91, 0, 0);
                item.transform.localScale = Vector3.one;
                item.showNum = true;
                // Goods with basic data and a bag entry show as equipment: equipment gets no count
                // text, and anything else gets "X" and the count. Every other id falls through to
                // the plain icon below.
                GoodsBasic badk_item = GoodsListManage.Instance.getBasicGood(id);
                //显示图标
				if (badk_item != null) {
					GoodsInfo info = GoodsListManage.Instance.getOneTypeGoods(id);
					if (info != null) {
						EquipVO goods = EquipManager.Instance.GetEquipByGoodsInfo(info);
						if (goods != null)
						{
							if (goods.isEquip())
							{
							item.SetData(goods, dic[id]);
							item.labCount.text = string.Empty;
							}
							else
							{
							item.SetData(goods, dic[id]);
							item.labCount.text = ("X" + dic[id]);
							}
							
						    isid = true;
						}

					}

					item.ClickItemDelegateEvent = OnShowGoodsInfo;

                }
                if (!isid)
                {
                    item.SetData(null);
                    item.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + id);
                    // Fallback for ids without goods data: only the texture "icon_" + id and the
                    // count are shown.
                    item.labCount.text = (" x" + dic[id]);
                }
                num++;
            }
            Vector3 v = goodsList.localPosition;
            // Items are 91 units apart. Shifting the list by (1 - num) * 48 roughly centres the
            // row: 3 items move it to x = -96, and 1 item leaves it at 0.
            v.x = (1- num) * 48;
            goodsList.localPosition = v;
        }

        public void OnShowGoodsInfo(EquipVO item) {
            EquipUtils.ShowGoodsTips(item);
        }

		public override void OnClose (GameObject button)
		{
			DOverDelegate.Instance.Run();
			base.OnClose (button);
			// AI resumes only after the base close. The submit step is last, so it runs after the
			// delegate and the close.
			BaseAIController.isStop = false;
			if (_isSubmit) {
				FuBenEndTimerWin.Instance.Submit();
			}
		}
    }
}
