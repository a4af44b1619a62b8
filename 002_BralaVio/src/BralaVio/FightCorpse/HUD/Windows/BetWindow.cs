/*
 * A draw window: the player picks one of three bet types, sends a bet request to the server, then
 * watches the returned goods being revealed. OnAwake wires every button and subscribes to server
 * data. OnSelBetType fixes betType, material_id and curButton and swaps the selection panel for
 * the bet panel. OnDoBet sends command 15300 and records betNum. The reply reaches OnBetResult,
 * which fills goodsList and schedules either the one-item reveal chain (ShowGoodsInfo, ShowStart
 * per star, MoveGun, ShowPropeties) or the repeating ShowGoodsList. These steps are chained with
 * Invoke by method name, so renaming any of them silently stops the timers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Configs;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Audio;
using BrateLix.Net;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BetWindow : BrateLix.HUD.Windows.BaseWindow
    {

        public UILabel labGold;
        public UILabel labCash;
        public UILabel labLove;

        public UIAtlas atlas;

        public UIButton btnGold;
        public UIButton btnCash;
        public UIButton btnLove;

        public GameObject selContent;//选择类型
        public GameObject betContent;//下注界面
        public UISprite typeIcon;
        /*三个下注按钮*/
        public UIButton betOneBtn;
        public UIButton betTenBtn;
        public UIButton betMaterailBtn;
        /// <summary>
        /// Currency icons beside the one-bet and ten-bet costs; OnSelBetType swaps their sprite and
        /// size per bet type.
        /// </summary>
        public UISprite costIcon1;
        public UISprite costIcon2;
        /// <summary>
        /// labGold1 and labGold2 show cost1 and cost2 of the selected config; labGold3 shows the
        /// owned material count as "owned/1".
        /// </summary>
        public UILabel labGold1;
        public UILabel labGold2;
        public UILabel labGold3;

        public UITexture materailIcon;
        public GameObject btnSkip;

        public GameObject goodsContent;
        public GameObject goodsContentbg;

        /// <summary>
        /// 下注类型
        /// </summary>
        private int betType;

        /// <summary>
        /// WeaponItem objects spawned by ShowGoodsList; ShowBet destroys them and clears the list.
        /// </summary>
        private List<GameObject> goList = new List<GameObject>();

        public Transform gunInfo;//枪械详情
        public UILabel labTitle;
        public GameObject skillInfo;
        /// <summary>
        /// Property rows reused for every item. The gun branch writes indexes 0 to 4, and the other
        /// branch can reach index 6, so the array must hold that many rows.
        /// </summary>
        public UISprite[] gunProArr;
        public GameObject starContent;
        public UISprite[] starArr;
        /// <summary>
        /// Queue of the goods still to reveal; ShowGoodsInfo and ShowGoodsList each take item 0 and
        /// remove it.
        /// </summary>
        List<GoodsInfo> goodsList;

        /// <summary>
        /// Holder for the current item's 3D model; ShowGoodsInfo destroys the previous one before
        /// building the next.
        /// </summary>
        GameObject equipObject;//物品
        /// <summary>
        /// Parent of the star effects, created on demand in ShowStart and destroyed before each new
        /// item, on skip and on close.
        /// </summary>
        GameObject newStarCotent;//当前物品的星星数
        GameObject jinxiangzi;
        /// <summary>
        /// Remembered so that server message 30007 can rerun OnSelBetType for the same button.
        /// </summary>
        GameObject curButton;

        GoodsInfo goodsInfo;
        /// <summary>
        /// Number of stars already spawned for the current item; ShowGoodsInfo resets it to 0 and
        /// ShowStart counts up to goodsInfo.star.
        /// </summary>
        int curStarIndex = 0;

        /// <summary>
        /// Copied from pack.num. A value of 1 picks the one-item reveal path, and any other value
        /// picks the grid path.
        /// </summary>
        int betNum = 0;

        /// <summary>
        /// OnSelBetType sets this to 10007 for the cash type and 10006 for the other two; the count
        /// label and the tip both read it.
        /// </summary>
        int material_id = 0;//材料所在的id

        HomeScene homeScene;

        public override void OnAwake()
        {
            // Labels are localized before base.OnAwake runs; the paths are fixed, so FindChild
            // returns null and GetComponent throws if the hierarchy changes.
            transform.FindChild("SelTypeAnchor/offset/SelContent/btnGold/Background/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_18");

            transform.FindChild("SelTypeAnchor/offset/SelContent/btnGold/Background/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_19");
            transform.FindChild("SelTypeAnchor/offset/SelContent/btnCash/Background/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_20");
            transform.FindChild("SelTypeAnchor/offset/SelContent/btnCash/Background/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_21");
            transform.FindChild("SelTypeAnchor/offset/SelContent/btnLove/Background/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_22");
            transform.FindChild("SelTypeAnchor/offset/SelContent/btnLove/Background/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_23");

            transform.FindChild("SelTypeAnchor/offset/BetContent/betMaterialBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_24");
            transform.FindChild("SelTypeAnchor/offset/BetContent/betOneBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_24");
            transform.FindChild("SelTypeAnchor/offset/BetContent/betTenBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_25");

            base.OnAwake();

            // The cast requires the current scene to be a HomeScene; any other scene throws
            // InvalidCastException.
            homeScene = (HomeScene)BrateLix.Scene.SceneManager.Instance.CurrentSence;
            // Initial state: only the selection panel is visible, and the detail view and skip
            // button stay hidden until a bet result arrives.
            selContent.SetActive(true);
            betContent.SetActive(false);
            gunInfo.gameObject.SetActive(false);
            btnSkip.SetActive(false);

            // All three type buttons share one handler, which tells them apart by GameObject name.
            btnGold.gameObject.AddComponent<UIEventListener>().onClick = OnSelBetType;
            btnCash.gameObject.AddComponent<UIEventListener>().onClick = OnSelBetType;
            btnLove.gameObject.AddComponent<UIEventListener>().onClick = OnSelBetType;
            // The three bet buttons also share one handler and are told apart by name, so renaming
            // them in the scene breaks the switch in OnDoBet.
            betMaterailBtn.gameObject.AddComponent<UIEventListener>().onClick = OnDoBet;
            betOneBtn.gameObject.AddComponent<UIEventListener>().onClick = OnDoBet;
            betTenBtn.gameObject.AddComponent<UIEventListener>().onClick = OnDoBet;

            // Clicking the detail view advances the reveal; ShowGoodsInfo clears this handler and
            // ShowPropeties restores it, so a click during the animation does nothing.
            gunInfo.gameObject.AddComponent<UIEventListener>().onClick = OnShowNextGoods;

            btnSkip.AddComponent<UIEventListener>().onClick = OnSkip;
            // OnClose removes this subscription.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;


            // The title bar shows the three currencies used by the three bet types.
            mTitleInfo.Clear();
            mTitleInfo.Add(BrateLix.HUD.Windows.TitleType.Gold);
            mTitleInfo.Add(BrateLix.HUD.Windows.TitleType.Cash);
            mTitleInfo.Add(BrateLix.HUD.Windows.TitleType.Love);
        }

        public override void OnStart()
        {
            // Config ids 0, 1 and 2 match the betType values gold, cash and love, so each
            // selection button shows the cost1 of its own type.
            VO.BetGoodsConfigVo vo = Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(0);
            labGold.text = vo.cost1.ToString();
            vo = Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(1);
            labCash.text = vo.cost1.ToString();
            vo = Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(2);
            labLove.text = vo.cost1.ToString();

            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
        }

        public override void OnShowAnimationEnd()
        {
            // Darkens the camera to 0.8 over 0.1 s behind the window; OnClose fades it back to 0.
            iTween.CameraFadeTo(0.8f, 0.1f);
            base.OnShowAnimationEnd();
        }

        /// <summary>
        /// 返回界面置为最前面
        /// </summary>
        public override void OnFront()
        {
            // On returning to the front, the window re-shows itself and restores the background
            // mask sprite at full alpha.
            gameObject.SetActive(true);
            if (bgmask != null)
            {
                UISprite sprite = bgmask.GetComponent<UISprite>();
                sprite.spriteName = "card";
                sprite.alpha = 1;
            }
        }

        /// <summary>
        /// 选择下注类型
        /// </summary>
        /// <param name="button"></param>
        public void OnSelBetType(GameObject button)
        {
            // Hides any leftover detail view from an earlier result before showing the bet panel.
            gunInfo.gameObject.SetActive(false);
            VO.BetGoodsConfigVo vo = null;
            curButton = button;
            // An unmatched name leaves betType and the icons as they were before, and betType
            // starts at 0.
            switch (button.name)
            {
                case "btnGold":
                    typeIcon.spriteName = "labbox01";
                    costIcon1.spriteName = "gold";
                    costIcon2.spriteName = "gold";
                    costIcon1.width = 50;
                    costIcon1.height = 50;
                    costIcon2.width = 50;
                    costIcon2.height = 50;
                    betType = 0;
                    break;
                case "btnCash":
                    typeIcon.spriteName = "labbox02";
                    costIcon1.spriteName = "cash";
                    costIcon2.spriteName = "cash";
                    costIcon1.width = 57;
                    costIcon1.height = 44;
                    costIcon2.width = 57;
                    costIcon2.height = 44;
                    betType = 1;
                    break;
                case "btnLove":
                    typeIcon.spriteName = "labbox03";
                    costIcon1.spriteName = "love";
                    costIcon2.spriteName = "love";
                    costIcon1.width = 45;
                    costIcon1.height = 45;
                    costIcon2.width = 45;
                    costIcon2.height = 45;
                    betType = 2;
                    break;
            }

            // The cash type uses material 10007, and gold and love both use 10006.
            if (betType == 1)
            {
                material_id = 10007;
            }
            else 
            {
                material_id = 10006;
            }

            //判断有没有开光材料
            GoodsInfo gInfo = GoodsListManage.Instance.getOneTypeGoods(material_id);
            // A missing item counts as 0. For example, owning none gives a red "0/1", and owning 3
            // gives a white "3/1".
            int num = 0;
            if (gInfo != null)
            {
                num = gInfo.num;
            }
            if (num < 1)
            {
                labGold3.color = Color.red;
            }
            else 
            {
                labGold3.color = Color.white;
            }
            labGold3.text = num + "/" + 1;

            GoodsBasic gbasic = GoodsListManage.Instance.getBasicGood(material_id);
            materailIcon.mainTexture = gbasic.goodsIcon();
            // The listener is fetched here, not added, so the icon's parent must already carry a
            // UIEventListener; assigning onClick replaces any earlier handler rather than
            // stacking.
            materailIcon.transform.parent.GetComponent<UIEventListener>().onClick = OnShowMaterailInfo; 

            // A null config leaves the cost labels showing the previous values.
            vo = Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(betType);
            if (vo != null)
            {
                labGold1.text = vo.cost1.ToString();
                labGold2.text = vo.cost2.ToString();
            }
            // Swaps to the bet panel; OnClose swaps back if the window closes while this panel is
            // showing.
            selContent.SetActive(false);
            betContent.SetActive(true);
        }

        /// <summary>
        /// 查看材料详情
        /// </summary>
        /// <param name="button"></param>
        public void OnShowMaterailInfo(GameObject button)
        {
            EquipUtils.ShowGoodsTipsByGoodsId(material_id);
        }

        /// <summary>
        /// 做下注处理
        /// </summary>
        /// <param name="button"></param>
        public void OnDoBet(GameObject button)
        {
            // costtype 0 pays with currency; only the material button changes it to 1.
            CCMD15300 pack = new CCMD15300();
            pack.type = betType;
            pack.costtype = 0;
            // The one-bet and material buttons request num 1 and the ten button requests num 2;
            // the reply path depends on this value through betNum.
            switch (button.name)
            {
                case "betOneBtn":
                    pack.num = 1;
                    break;
                case "betTenBtn":
                    pack.num = 2;
                    break;
                case "betMaterialBtn":
                    pack.costtype = 1;
                    pack.num = 1;
                    break;
            }

            // Stored because the asynchronous reply handler needs it to choose between the single
            // reveal and the grid.
            betNum = pack.num;

            // The answer arrives later through OnReceiveServerData as command 15300.
            SendDataToServer(15300, pack);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only these two commands are handled; every other command is ignored.
            switch (cmd)
            {
                case 15300:
                    // The reply to 15300 is expected to be an SCMD15010, and any other type makes
                    // the cast throw.
                    OnBetResult((SCMD15010)data);
                    break;
                case 30007://扣点卷后重新调用方法
                    // Refreshes the material count and costs for the last chosen type; this relies
                    // on curButton having been set by an earlier selection.
                    OnSelBetType(curButton);
                    break;
            }
        }

        /// <summary>
        /// 显示下注结果
        /// </summary>
        /// <param name="data"></param>
        public void OnBetResult(SCMD15010 data)
        {
            // Hides the main info window during the reveal; ShowBet shows it again.
            homeScene.ShowMainInfoWindow(false);
            switch (betType)
            {
                case 0:
                    typeIcon.spriteName = "labbox01";
                    break;
                case 1:
                    typeIcon.spriteName = "labbox02";
                    break;
                case 2:
                    typeIcon.spriteName = "labbox03";
                    break;
            }

            //判断有没有开光材料
            GoodsInfo gInfo = GoodsListManage.Instance.getOneTypeGoods(material_id);
            int num = 0;
            if (gInfo != null)
            {
                num = gInfo.num;
            }
            if (num < 1)
            {
                labGold3.color = Color.red;
            }
            else
            {
                labGold3.color = Color.white;
            }
            labGold3.text = num + "/" + 1;

            // During the reveal only the skip button is visible; ShowBet re-enables the hidden
            // controls.
            btnSkip.SetActive(true);
            betMaterailBtn.gameObject.SetActive(false);
            betOneBtn.gameObject.SetActive(false);
            betTenBtn.gameObject.SetActive(false);
            costIcon1.gameObject.SetActive(false);
            costIcon2.gameObject.SetActive(false);
            materailIcon.transform.parent.gameObject.SetActive(false);
            labGold1.gameObject.SetActive(false);
            labGold2.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            labGold3.gameObject.SetActive(false);

            // Only goods of type 1 or 3 are revealed. Type 1 takes the gun branch in ShowGoodsInfo
            // and type 3 takes the other branch. A reply with types 1, 2 and 3 gives a queue of
            // two.
            goodsList = new List<GoodsInfo>();
            foreach (GoodsInfo info in data.goodsList)
            {
                if (info.type == 1 || info.type == 3)
                {
                    goodsList.Add(info);
                }
            }

            // The effect object also carries sound 1174; OnShowNextGoods, OnSkip and OnClose
            // destroy it.
            jinxiangzi = AddUIEffect("jinxiangzi");
            AudioVO avo = SoundsManager.Instance.GetAudioVoById(1174);
            AudioManager.Instance.PlaySound(avo, jinxiangzi);

            // Resetting both makes the first item wait the longer 1.8 s before its stars, unless a
            // skip sets isSkip.
            curGoodsIndex = 0;
            isSkip = false;
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }

            // The first step is delayed 6.5 s for a single item or 7.5 s for the grid; OnSkip
            // cancels these two timers by name.
            if(betNum == 1)
                Invoke("ShowGoodsInfo", 6.5f);
            else
                Invoke("ShowGoodsList",7.5f);
        }

        /// <summary>
        /// 显示返回的物品详情
        /// </summary>
        private void ShowGoodsInfo()
        {
            // The skip button only covers the wait before the first item, so it hides as soon as
            // an item shows.
            btnSkip.SetActive(false);
            curStarIndex = 0;
            gunInfo.gameObject.GetComponent<UIEventListener>().onClick = null;
            // An empty queue ends the reveal and returns to the bet controls.
            if (goodsList.Count < 1)
            {
                ShowBet();

                switch (betType)
                {
                    case 0:
                        typeIcon.spriteName = "labbox01";
                        break;
                    case 1:
                        typeIcon.spriteName = "labbox02";

                        // In the cash case, while a guide step is active, the window goes back to
                        // the type selection panel.
                        if (NewStepManager.Instance.IsNewStep())
                        {
                            selContent.SetActive(true);
                            betContent.SetActive(false);
                            gunInfo.gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        typeIcon.spriteName = "labbox03";
                        break;
                }
                NewStepManager.Instance.CheckNewStep();
                return;
            }

            if (equipObject != null)
            {
                Destroy(equipObject);
            }
            // Takes the front item and then removes it, so each call shows the next queued good.
            goodsInfo = goodsList[0];

            EquipVO equip = EquipManager.Instance.GetEquipById(goodsInfo.id);
            // The local variable named transform shadows the window's transform; from here on it
            // means the model holder's transform.
            equipObject = new GameObject();
            Transform transform = equipObject.transform;
            NGUITools.SetLayer(equipObject, LayerType.LayerUIEffect);
            goodsList.RemoveAt(0);

            GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(goodsInfo.goods_id);
            labTitle.text = goodsBasic.goods_name;
            skillInfo.SetActive(false);
            foreach (UISprite sprite in starArr)
            {
                sprite.gameObject.SetActive(false);
            }

            foreach (UISprite p in gunProArr)
            {
                p.gameObject.SetActive(false);
            }

            // Resets the star row to its starting position for the new item.
            starContent.transform.localPosition = new Vector3(-85f, 165f, 0);

            // The title stays hidden until ShowPropeties slides it in.
            labTitle.gameObject.SetActive(false);
            //先加载枪械数据
            if (goodsInfo.type == 1)
            {
                // Guns fill five rows in a fixed order with raw values. Every row starts at (304,
                // 87) and is tweened into place later.
                for (int i = 0; i < 5; i++)
                {
                    UISprite ui = gunProArr[i];
                    UILabel label = ui.transform.FindChild("Label").GetComponent<UILabel>();
                    UILabel value = ui.transform.FindChild("LabValue").GetComponent<UILabel>();

                    switch (i)
                    {
                        case 0:
                            label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES1");
                            value.text = goodsInfo.attack.ToString();
                            break;
                        case 1:
                            label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES2");
                            value.text = goodsInfo.hit.ToString();
                            break;
                        case 2:
                            label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES3");
                            value.text = goodsInfo.weapon_speed.ToString();
                            break;
                        case 3:
                            label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES4");
                            value.text = goodsInfo.bullet_num.ToString();
                            break;
                        case 4:
                            label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES5");
                            value.text = goodsInfo.crit.ToString();
                            break;
                        case 5:
                            label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES6");
                            value.text = goodsInfo.speed.ToString();
                            break;
                    }
                    ui.transform.localPosition = new Vector3(304, 87, 0f);
                }
                // Builds the gun model under the holder.
                WeaponUtils.GetWeaponByVO(equip, transform);
            }
            else
            {
                // index counts the rows written, so only positive stats take a row and the rows
                // stay packed. For example, attack 0, hit 5 and crit 3 put hit in row 0 and crit
                // in row 1. Each pass hides and repositions gunProArr[index] even when the stat is
                // skipped.
                int index = 0;
                for (int i = 0; i < 7; i++)
                {
                    UISprite ui = gunProArr[index];
                    UILabel label = ui.transform.FindChild("Label").GetComponent<UILabel>();
                    UILabel value = ui.transform.FindChild("LabValue").GetComponent<UILabel>();

                    ui.gameObject.SetActive(false);
                    switch (i)
                    {
                        case 0:
                            if (goodsInfo.attack > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES1");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.attack, false);
                                index++;
                            }
                            break;
                        case 1:
                            if (goodsInfo.hit > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES2");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.hit, false);
                                index++;
                            }
                            break;
                        case 2:
                            if (goodsInfo.penetration > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES7");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.penetration, true);
                                index++;
                            }
                            break;
                        case 3:
                            if (goodsInfo.bullet_num > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES4");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.bullet_num, false);
                                index++;
                            }
                            break;
                        case 4:
                            if (goodsInfo.crit > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES5");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.crit, false);
                                index++;
                            }
                            break;
                        case 5:
                            if (goodsInfo.speed > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES6");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.speed, false);
                                index++;
                            }
                            break;
                        //暴击伤害
                        case 6:
                            if (goodsInfo.crit_hurt > 0)
                            {
                                label.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES8");
                                value.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.crit_hurt, true);
                                index++;
                            }
                            break;
                    }
                    ui.transform.localPosition = new Vector3(304, 87, 0f);
                }
                // Builds the part model under the holder instead of a full weapon.
                WeaponUtils.MakePart(equip.basic.goods_id, transform);

                //显示技能
                SkillVo skill = SkillManager.Instance.GetPlayerSkillById(goodsInfo.skillId);
                
                // Fills in the skill panel, which stays hidden until ShowPropeties shows it if the
                // skill exists.
                if (skill != null)
                {                 
                    skillInfo.transform.FindChild("labName").GetComponent<UILabel>().text = skill.name;
                    UITexture skillIcon = skillInfo.transform.FindChild("Icon/Icon").GetComponent<UITexture>();
                    skillIcon.mainTexture = BrateLix.Resources.ResourcesManager.Instance.LoadSkillIcon(skill.icon);
                }
                else
                {
                    skillInfo.SetActive(false);
                }
            }
            // The model is parented to the detail view, turned 180 degrees, scaled by 500 and
            // pushed to z -320.
            transform.parent = gunInfo.transform;
            NGUITools.SetChildLayer(transform.transform, LayerType.LayerUIEffect);
            transform.Rotate(0f, 180f, 0f);
            transform.localPosition = new Vector3(0f, 0f, -320f);
            transform.localScale = new Vector3(500f, 500f, 500f);
            // Sizes the collider to the screen resolution so that a click anywhere on the detail
            // view counts.
            Resolution current = Screen.currentResolution;
            float width = current.width;
            float height = Screen.currentResolution.height;
            gunInfo.GetComponent<BoxCollider>().size = new Vector3(width, height, 0f);
            gunInfo.gameObject.SetActive(true);
            // Pops the detail view in from zero scale over 0.35 s.
            gunInfo.transform.localScale = Vector3.zero;
            TweenScale.Begin(gunInfo.gameObject, 0.35f, Vector3.one);

            // The first item of a round waits 1.8 s before its stars. Later items, or any item
            // after a skip, wait 0.5 s.
            if (curGoodsIndex == 0 && !isSkip)
            {
                Invoke("ShowStart", 1.8f);
            }
            else 
            {
                Invoke("ShowStart", 0.5f);
            }
            curGoodsIndex++;
        }

        private void MoveGun()
        {           
            // After the stars, the model slides left and the stars shrink to 0.8. The star x is
            // -0.8 + 0.125 * (5 - star), so 5 stars land at -0.8 and 3 stars at -0.55.
            TweenPosition.Begin(equipObject, 0.3f, new Vector3(-110f, -25f, -320));
            TweenScale.Begin(newStarCotent, 0.3f, Vector3.one * 0.8f);
            TweenPosition.Begin(newStarCotent, 0.3f, new Vector3(-0.8f + 0.125f * (5 - goodsInfo.star), 0.1f, 0));
            // The property rows start sliding in 0.1 s after this move begins.
            Invoke("ShowPropeties", 0.1f);
        }

        /// <summary>
        /// 物品的星星处理
        /// </summary>
        private void ShowStart()
        {
            if (newStarCotent == null)
            {
                newStarCotent = new GameObject();
                NGUITools.SetLayer(newStarCotent, LayerType.LayerUIEffect);
            }
            // Shifts the row left by 0.125 per star beyond the first; for example, 3 stars give
            // -0.25.
            newStarCotent.transform.localPosition = new Vector3(-0.125f * (goodsInfo.star - 1), 0, 0);
            // Reschedules itself every 0.3 s and adds one star per call. With star = 3, stars
            // appear at x 0, 0.27 and 0.54, and the next call finds the count reached and
            // schedules MoveGun.
            if (curStarIndex < goodsInfo.star)
            {
                curStarIndex++;
                GameObject startObj = BrateLix.Resources.ResourcesManager.Instance.InstantiateEffect("QHxingxing", Vector3.zero);
                NGUITools.SetLayer(startObj, LayerType.LayerUIEffect);
                NGUITools.SetChildLayer(startObj.transform, LayerType.LayerUIEffect);
                startObj.transform.parent = newStarCotent.transform;
                startObj.transform.localScale = Vector3.one;
                startObj.transform.localPosition = new Vector3(0.27f * (curStarIndex - 1), 0.5f, 0f);

                // Each star shakes both the HUD camera and the effect camera for 0.2 s.
                iTween.ShakePosition(BrateLix.HUD.HUDManager.mHUDCamera.gameObject, new Vector3(0.04f, 0.04f, 0), 0.2f);
                iTween.ShakePosition(uIEffectCamera, new Vector3(0.04f, 0.04f, 0), 0.2f);
                Invoke("ShowStart", 0.3f);

                AudioVO avo = SoundsManager.Instance.GetAudioVoById(1138);
                AudioManager.Instance.PlaySound(avo, startObj);
            }
            else
            {
                Invoke("MoveGun", 0.3f);
            }
        }

        /// <summary>
        /// 显示属性数据动画
        /// </summary>
        private void ShowPropeties()
        {
            // Rows to reveal: five for guns and two otherwise.
            int index = 2;

            if (goodsInfo.type == 1)
            {
                index = 5;
            }
            else 
            {
                skillInfo.SetActive(SkillManager.Instance.GetPlayerSkillById(goodsInfo.skillId) != null);
            }

            for (int i = 0; i < index; i++)
            {
                UISprite p = gunProArr[i];
                p.gameObject.SetActive(true);
                // Row i slides to y = 87 - 47 * i, so row 0 sits at 87, row 1 at 40 and row 4 at
                // -101.
                TweenPosition.Begin(p.gameObject, 0.3f, new Vector3(304, 87 - i * 47, 0f));
            }
            labTitle.gameObject.SetActive(true);
            TweenPosition.Begin(labTitle.gameObject, 0.3f, new Vector3(166, 154, 0));

            // Re-enables the click that ShowGoodsInfo cleared, so the player can advance only
            // after the animation ends.
            gunInfo.gameObject.GetComponent<UIEventListener>().onClick = OnShowNextGoods;
        }

        /// <summary>
        /// 当前出现是第几个物品
        /// </summary>
        int curGoodsIndex = 0;

        /// <summary>
        /// Cleans up the stars and the effect. In single mode it shows the next item, or ends the
        /// round when the queue is empty. In grid mode it returns to the bet controls.
        /// </summary>
        public void OnShowNextGoods(GameObject button)
        {
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }

            if (jinxiangzi != null)
            {
                Destroy(jinxiangzi);
                jinxiangzi = null;
            }

            if (betNum == 1)
            {
                ShowGoodsInfo();
            }
            else 
            {
                ShowBet();
            }
        }

        /// <summary>
        /// 返回下注界面
        /// </summary>
        private void ShowBet()
        {
            // Destroys the grid items from the previous round and hides the grid and detail views.
            foreach (GameObject obj in goList)
            {
                Destroy(obj);
            }
            goList.Clear();
            goodsContentbg.SetActive(false);
            goodsContent.SetActive(false);
            gunInfo.gameObject.SetActive(false);


            // Re-shows every control that OnBetResult hid.
            betMaterailBtn.gameObject.SetActive(true);
            typeIcon.gameObject.SetActive(true);
            betOneBtn.gameObject.SetActive(true);
            betTenBtn.gameObject.SetActive(true);
            costIcon1.gameObject.SetActive(true);
            costIcon2.gameObject.SetActive(true);
            materailIcon.transform.parent.gameObject.SetActive(true);
            labGold1.gameObject.SetActive(true);
            labGold2.gameObject.SetActive(true);
            labGold3.gameObject.SetActive(true);

            // Reset so that the next round's first item gets the long delay again.
            curGoodsIndex = 0;
            homeScene.ShowMainInfoWindow(true);
        }

        public override void OnClose(GameObject button)
        {            
            // Unsubscribes so that a closed window no longer handles server replies.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }

            if (jinxiangzi != null)
            {
                Destroy(jinxiangzi);
                jinxiangzi = null;
            }

            // Leaves the selection panel showing for the next time the window opens.
            if (!selContent.activeInHierarchy)
            {
                selContent.SetActive(true);
                betContent.SetActive(false);
            }
            // Clears the camera fade set in OnShowAnimationEnd.
            iTween.CameraFadeTo(0f, 0f);
            base.OnClose(button);
        }

        /// <summary>
        /// Set by OnSkip and reset by OnBetResult; only ShowGoodsInfo reads it, to use the shorter
        /// first delay.
        /// </summary>
        private bool isSkip = false;
        /// <summary>
        /// 跳过动画处理
        /// </summary>
        /// <param name="button"></param>
        private void OnSkip(GameObject button)
        {
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }

            if (jinxiangzi != null)
            {
                Destroy(jinxiangzi);
                jinxiangzi = null;
            }


            // Cancels the pending first step so that it does not run again after the direct call
            // below.
            CancelInvoke("ShowGoodsInfo");
            CancelInvoke("ShowGoodsList");
            isSkip = true;
            if (betNum == 1)
            {
                ShowGoodsInfo();
            }
            else 
            {
                ShowGoodsList();
            }
        }

        #region 多次开

        private void ShowGoodsList()
        {
            // When the queue is empty and nothing was shown (curGoodsIndex 0), it goes straight
            // back to the bet controls. Otherwise it waits for a click on the background, which
            // leads to ShowBet.
            if (goodsList.Count < 1)
            {
                if (curGoodsIndex == 0)
                {
                    btnSkip.SetActive(false);
                    OnShowNextGoods(null);
                    return;
                }
                goodsContentbg.GetComponent<UIEventListener>().onClick = OnShowNextGoods;
                return;
            }
            goodsContentbg.SetActive(true);
            goodsContent.SetActive(true);
            Resolution current = Screen.currentResolution;
            float width = current.width;
            float height = Screen.currentResolution.height;
            goodsContentbg.GetComponent<BoxCollider>().size = new Vector3(width, height, 0f);

            // Clicks on the background are disabled while items are still appearing.
            goodsContentbg.GetComponent<UIEventListener>().onClick = null;
            btnSkip.SetActive(false);

            goodsInfo = goodsList[0];
            goodsList.RemoveAt(0);
            EquipVO equip = EquipManager.Instance.GetEquipById(goodsInfo.id);

            curGoodsIndex++;

            WeaponItem weapon = null;
            // Each item is spawned at 5 times its size and tweened down to 1 over 0.2 s, so it
            // appears to drop in.
            weapon = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
            weapon.transform.parent = goodsContent.transform;
            NGUITools.SetLayer(weapon.gameObject, goodsContent.layer);
            NGUITools.SetChildLayer(weapon.transform, goodsContent.layer);
            weapon.transform.localScale = Vector3.one * 5;
            equip = EquipManager.Instance.GetEquipById(goodsInfo.id);
            weapon.SetData(equip);
            weapon.ClickItemDelegateEvent = OnItemClick;

            Vector3 pos = Vector3.zero;
            weapon.transform.localPosition = new Vector3(0f, 0f, 0f);
            // curGoodsIndex is already 1-based here. Items 1 to 5 go on the first row at x 100 to
            // 500 with y 0, and later items start a second row at y -100, so item 7 lands at (200,
            // -100).
            if (curGoodsIndex < 6)
            {
                pos = new Vector3(curGoodsIndex * 100, 0, 0);
            }
            else
            {
                pos = new Vector3((curGoodsIndex - 5) * 100, -100, 0);
            }
            AudioVO avo = SoundsManager.Instance.GetAudioVoById(1138);
            AudioManager.Instance.PlaySound(avo, weapon.gameObject);
            goList.Add(weapon.gameObject);
            TweenPosition.Begin(weapon.gameObject, 0.2f, pos);
            TweenScale.Begin(weapon.gameObject, 0.2f, Vector3.one);
            // The next item follows 0.3 s later, and the chain stops in the empty-queue branch
            // above.
            Invoke("ShowGoodsList", 0.3f);
        }

        /// <summary>
        /// 显示物品信息回调
        /// </summary>
        /// <param name="item"></param>
        void OnItemClick(EquipVO item)
        {
            // Clicking a grid item shows the tips for that equip id.
            EquipUtils.ShowGoodsTips(item.id);
        }

        #endregion
    }
}
