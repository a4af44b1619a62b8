/*
 * Shows one dungeon entry card and opens the dungeon's message panel when the card is tapped.
 * OnAwake attaches the click listener. SetData stores the city and map and fills in the thumbnail,
 * title, easiest-difficulty energy cost and best level. The click handler passes the stored city
 * and map to FubenMsgPanel, so SetData must have been called before the card can be used.
 */
using System;
using UnityEngine;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BrateLix.Resources;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.HUD;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本列表特效条目
    /// </summary>
    public class FuBenItem : GameBehaviour
    {
        
        public UILabel labMp;
        public UITexture LBg;
        public UISprite LTitleBg;
        public UILabel LTitleTxt;
        public UILabel LBestTxt;
        public UISprite LStart1;
        public UISprite LStart2;
        public UISprite LStart3;
        public UISprite LStart11;
        public UISprite LStart22;
        public UISprite LStart33;

        private BrateLix.Scene.VO.map.MapVO map;
        private BrateLix.Scene.VO.map.CityVO cityvo;

        private FubenMsgPanel msgPanelCls;



        public override void OnAwake()
        {
            base.OnAwake();
            // The listener is added at awake time and SetData does not change it, so one handler
            // serves every later SetData call.
            this.gameObject.AddComponent<UIEventListener>().onClick = ClickHandler;
        }
        public void SetData(BrateLix.Scene.VO.map.CityVO cityVO, BrateLix.Scene.VO.map.MapVO vo)
        {
            cityvo = cityVO;
            map = vo;
            this.LBg.mainTexture = ResourcesManager.Instance.LoadTexture("FuBen/" + vo.thumbnail);
            LTitleTxt.text = vo.name;
            // The localized "energy" text has a %count% placeholder, which is replaced by the
            // map's energy1 cost.
            labMp.text = LanguageManager.Instance.GetValueByKey("energy").Replace("%count%", vo.energy1.ToString());

            LBestTxt.text = LanguageManager.Instance.GetValueByKey("bestlevel") + vo.bastLevel;
            // The three LStart11–LStart33 sprites are always hidden here.
            LStart11.gameObject.SetActive(false);
            LStart22.gameObject.SetActive(false);
            LStart33.gameObject.SetActive(false);
        }
        void ClickHandler(GameObject go)
        {
          // A click before SetData would pass null city and map values to the panel.
          msgPanelCls = HUDManager.Instance.ShowWindow("FubenMsgPanel").GetComponent<FubenMsgPanel>();
          msgPanelCls.Show(cityvo, map);
        }
    }
}
