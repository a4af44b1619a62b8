/*
 * Shows an equipment strengthening screen. For one EquipVO it shows the stars and the title with
 * the current "+level". For each main and random property it shows the current value and the value
 * after the next level, along with the required materials (owned/required) and the cash and gold
 * cost. Either strengthen button sends command 15062, and the reply arrives through the NetManager
 * subscription made in Initialize. That reply locks both buttons and shows the success or failure
 * effect; 1.5 seconds later ShowTipInfo plays a sound, redraws the equipment, shows a tip and
 * unlocks the buttons. Initialize must run before ShowEquipInfo, because it looks up every label
 * and texture that ShowEquipInfo writes to.
 */
using System;
using System.Collections.Generic;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using UnityEngine;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class StrengthenWindow : BaseWindow
    {
        UILabel txtTitle;
        UILabel labUGold1;
        public UILabel labCash;
        public GameObject btnStreng1;
        public GameObject btnStreng2;
        UITexture icon;
        UITexture materials1;
        UITexture materials2;
        UITexture materials3;
        UILabel txtmaterialsNum1;
        UILabel txtmaterialsNum2;
        UILabel txtmaterialsNum3;
        /// <summary>
        /// Original color of the first material count label, captured in Initialize; SetItem
        /// restores it whenever the owned count covers the requirement.
        /// </summary>
        Color materialsNumColor;
        GoodsBasic basic;
        EquipVO _vo;
        public UISprite[] StrenProArr;
        public UISprite[] starArr;
        public GameObject btnGetMaterial;
        public GameObject qinahuacg_cg;
        public GameObject qinahuacg_sb;
        /// <summary>
        /// When 0, OnStart hides the get-material button; any other value leaves it as the prefab
        /// has it.
        /// </summary>
        public int fromType;
        StrengthVO strengthVO;
        GoodsBasic goodsBasic;
        /// <summary>
        /// Inventory ids of the owned material stacks, cleared and refilled on each ShowEquipInfo;
        /// materials the player does not own add nothing.
        /// </summary>
        List<int> materialsList = new List<int>();

        /// <summary>
        /// Written by OnStrenBack and read 1.5 seconds later by ShowTipInfo, which has no direct
        /// access to the reply.
        /// </summary>
        bool isSuccess = false;
        public override void Initialize()
        {
            transform.FindChild("Anchor/btnStreng1/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_98");
            transform.FindChild("Anchor/btnStreng2/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_98");
            transform.FindChild("Anchor/txtTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_99");
            transform.FindChild("Anchor/bg/leftBg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_101");
            transform.FindChild("Anchor/bg/rightBg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_102");
            btnGetMaterial.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("GET_MATERIAL");
            SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
            // Both result effects stay hidden until a strengthen reply arrives.
            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);
            base.Initialize();
            // Star and property rows start hidden; ShowEquipInfo switches on only the rows it
            // fills.
            foreach (UISprite sp in starArr)
            {
                sp.gameObject.SetActive(false);
            }
            foreach (UISprite sp in StrenProArr)
            {
                sp.gameObject.SetActive(false);
            }
            Transform tf = transForm.FindChild("Anchor");
            txtTitle = tf.FindChild("txtTitle").GetComponent<UILabel>();
            labUGold1 = tf.FindChild("labUGold1").GetComponent<UILabel>();
            icon = tf.FindChild("Icon/icon").GetComponent<UITexture>();
            materials1 = tf.FindChild("materials1/icon").GetComponent<UITexture>();
            materials1.mainTexture = null;
            materials2 = tf.FindChild("materials2/icon").GetComponent<UITexture>();
            materials2.mainTexture = null;
            materials3 = tf.FindChild("materials3/icon").GetComponent<UITexture>();
            materials3.mainTexture = null;

            txtmaterialsNum1 = tf.FindChild("materials1/txtItem1").GetComponent<UILabel>();
            txtmaterialsNum1.text = string.Empty;
            materialsNumColor = txtmaterialsNum1.color;
            txtmaterialsNum2 = tf.FindChild("materials2/txtItem2").GetComponent<UILabel>();
            txtmaterialsNum2.text = string.Empty;
            txtmaterialsNum3 = tf.FindChild("materials3/txtItem3").GetComponent<UILabel>();
            txtmaterialsNum3.text = string.Empty;

            // Both strengthen buttons share one handler, which tells them apart by GameObject
            // name.
            btnStreng1.AddComponent<UIEventListener>().onClick = this.OnClickHandler;
            btnStreng2.AddComponent<UIEventListener>().onClick = this.OnClickHandler;
            btnGetMaterial.AddComponent<UIEventListener>().onClick = OnGetMaterial;

            (DelegateBagWindow.Instance).RunHideWin();
            OnCloseEvent += CloseHandler;
            // OnClose removes this subscription.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        public override void OnStart()
        {
            // The cast requires the current scene to be a HomeScene.
            HomeScene _scene = (HomeScene)SceneManager.Instance.CurrentSence;
            _scene.SetFullScreenWindow(transForm);
            if (fromType == 0)
            {
                btnGetMaterial.SetActive(false);
            }
            base.OnStart();
            ShowOnTop();
            NewStepManager.Instance.CheckNewStep();
        }

        void CloseHandler()
        {
            // Unsubscribes itself, so the bag window is restored once per subscription.
            OnCloseEvent -= CloseHandler;
            (DelegateBagWindow.Instance).RunShowWin();
        }

        /// <summary>
        /// Fills the window from vo and is re-run after every strengthen result and on OnFront. The
        /// data shown is for the next level: with type 1, subtype 3 and stren_num 4, the lookup key
        /// is "1_3_5". If no StrengthVO exists for that key, it returns after the stars and title,
        /// leaving properties, materials and costs as they were.
        /// </summary>
        public void ShowEquipInfo(EquipVO vo)
        {
            this._vo = vo;
            this._vo.initProperties();
            basic = vo.basic;

            for (int i = 0; i < this._vo.star; i++)
            {
                starArr[i].gameObject.SetActive(true);
            }

            if (this._vo.stren_num > 0)
            {
                txtTitle.text = basic.goods_name + " [ff6600]+" + this._vo.stren_num + "[-]";
            }
            else
            {
                txtTitle.text = basic.goods_name;
            }

            // At the cap, the key stays on the top level, so the window keeps showing that level's
            // data.
            int level = this._vo.stren_num + 1;
            if (level > (int)EquipManager.MAX_STRAN_LEVEL)
            {
                level = EquipManager.MAX_STRAN_LEVEL;
            }
            strengthVO = EquipManager.Instance.GetStrengthVO(basic.type + "_" + basic.subtype + "_" + level);
            if (strengthVO == null)
            {
                return;
            }
            EquipPropertyVo proVo=null;
           
            //装备主属性
            string proName = "0";
            Transform proTf;
            int index=0;
            // Main property i uses StrenProArr[i]; index counts the rows actually filled, and
            // random properties continue from there.
            for (int i = 0; i < strengthVO.properties.Count; i++)
            {
               
                proName = strengthVO.properties[i];
                proTf = StrenProArr[i].transform;

                proVo =GoodsListManage.Instance.getEquipProperty(proName);
                if (proVo != null)
                {
                    float value = _vo.GetPropertyValue(proName);
                    proTf.FindChild("labOPro").GetComponent<UILabel>().text = proVo.CNName + " " + (int)Mathf.CeilToInt(value);
                    // Rates are in units of 1/10000: a value of 200 with a rate of 1500 becomes
                    // 200 × 1.15 = 230, and both numbers are rounded up.
                    value *= ((float)(1 + strengthVO.values[i] / 10000f));
                    proTf.FindChild("labNPro").GetComponent<UILabel>().text = string.Empty + (int)Mathf.CeilToInt(value);
                    proTf.gameObject.SetActive(true);
                    index++;
                }
                else {
                    proTf.gameObject.SetActive(false);
                }

                
            }
        
            //装备副属性
            if (_vo.randPro != string.Empty)
            {
                string[] proArr = _vo.randPro.Split(',');

                string[] strArr;
                float propl;
                int  propIndex;
                foreach (string att in proArr)
                {
                    strArr = att.Split('|');
              
                    proTf = StrenProArr[index].transform;
                    proVo = GoodsListManage.Instance.getEquipProperty(strArr[0]);
                    propl = float.Parse(strArr[1]);
                    proTf.FindChild("labOPro").GetComponent<UILabel>().text = proVo.CNName + " " + EquipUtils.MakeEquipPropertyValue((int)Mathf.CeilToInt(propl), proVo.valueType == 1);
                    
                    // The growth applies only if the name is in rand_properties and has a matching
                    // rand_values entry; otherwise the new value equals the old one.
                    propIndex = strengthVO.rand_properties.FindIndex(s => { return (s == proVo.Name); });
                    if (propIndex >= 0 && propIndex < strengthVO.rand_values.Count)
                    {
                        propl *= ((float)(1 + strengthVO.rand_values[propIndex] / 10000f));
                    }

                     proTf.FindChild("labNPro").GetComponent<UILabel>().text = string.Empty +  EquipUtils.MakeEquipPropertyValue((int)Mathf.CeilToInt(propl), proVo.valueType == 1);
                    proTf.gameObject.SetActive(true);
                    index++;
                }
            }

            icon.mainTexture = basic.goodsIcon();
            GameObject go = icon.transform.parent.gameObject;
            // The icon's parent is named after the goods id so OnShowGoodsInfo can parse it back
            // on click.
            go.name = vo.basic.goods_id.ToString();
            UIEventListener listener = go.GetComponent<UIEventListener>();

            // An existing listener is reused, so repeated redraws do not stack components.
            if (listener == null)
                listener = go.AddComponent<UIEventListener>();
            go.GetComponent<UIButton>().tweenTarget = icon.gameObject;
            listener.onClick = this.OnShowGoodsInfo;



            // The first three entries of goodsList map to the three material slots and any more
            // are skipped; goodsNumList must hold a count at each same index.
            index = 0;
            materialsList.Clear();
            foreach (int  goodsid in strengthVO.goodsList)
            {
                switch (index)
                {
                    case 0:
                      SetItem(materials1, txtmaterialsNum1, goodsid,strengthVO.goodsNumList[index]);
                        break;
                    case 1:
                        SetItem(materials2, txtmaterialsNum2, goodsid, strengthVO.goodsNumList[index]);
                        break;
                    case 2:
                        SetItem(materials3, txtmaterialsNum3, goodsid, strengthVO.goodsNumList[index]);
                        break;
                }
                index++;
            }
            labCash.text =strengthVO.cash.ToString();
            labUGold1.text = strengthVO.gold.ToString(); 

        }

        string GetPropertyString(string proStr)
        {
            if (proStr != string.Empty)
            {
                string[] proArr = proStr.Split(',');
                foreach (string att in proArr)
                {
                    string[] strArr = att.Split('|');
                    if (strArr.Length > 1)
                    {
                        EquipPropertyVo proVo = GoodsListManage.Instance.getEquipProperty(strArr[0]);
                        if (proVo != null)
                        {
                            if (proVo.valueType == 0)
                            {

                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

      
      
     

        /// <summary>
        /// Shows one material: the icon, plus "owned/required" in red when short. Owning 3 of 5
        /// shows "3/5" in red; owning none shows "0/5" in red. Returns false in both short cases.
        /// It also names the slot with the goods id for the tip click.
        /// </summary>
        bool SetItem(UITexture texture, UILabel label, int goods_id,int nCount)
        {
            bool res = true;
            goodsBasic = GoodsListManage.Instance.getBasicGood(goods_id);
            texture.mainTexture = goodsBasic.goodsIcon();
            GameObject go = texture.transform.parent.gameObject;
            texture.parent.name = goods_id.ToString();         
            GoodsInfo info = GoodsListManage.Instance.getOneTypeGoods(goods_id);
            if (info != null)
            {
                materialsList.Add(info.id);
                if(info.num < nCount)
                {
                    label.color = Color.red;
                    res = false;
                }
                else
                {
                    label.color = materialsNumColor;
                }
                label.text = info.num+"/"+ nCount.ToString();
            }
            else
            {
                label.text = "0/"+nCount.ToString();
                label.color = Color.red;
                res = false;
             }
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (listener == null)
                listener = go.AddComponent<UIEventListener>();
            go.GetComponent<UIButton>().tweenTarget = texture.gameObject;
            listener.onClick = this.OnShowGoodsInfo;
            return res;
        }
        /// <summary>
        /// Sends the strengthen request for the current equipment: type 0 for btnStreng1, 1 for the
        /// other button. Any previous result effect is hidden until the reply comes.
        /// </summary>
        void OnClickHandler(GameObject go)
        {
            CCMD15062 cd = new CCMD15062();
            cd.gid = _vo.id;

            if (go.name == "btnStreng1")
            {
                cd.type = 0;
            }
            else {
                cd.type = 1;
            }

            SendDataToServer((ushort)15062, cd);
            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);
        }
        void OnGetMaterial(GameObject go)
        {
            HomeScene _scene = (HomeScene)SceneManager.Instance.CurrentSence;
            _scene.OnShowBagBgWindow(2);
        }
        /// <summary>
        /// Only command 15062 is handled here; every other command is ignored.
        /// </summary>
        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15062:
                    {
                        OnStrenBack((SCMD15062)data);
                        break;
                    }
            }
        }
        /// <summary>
        /// Both buttons lose their handler and are disabled until ShowTipInfo restores them, so no
        /// second request goes out while a result is showing.
        /// </summary>
        void OnStrenBack(SCMD15062 data)
        {
            
            btnStreng1.GetComponent<UIEventListener>().onClick = null;
            btnStreng1.GetComponent<UIButton>().enabled = false;
            btnStreng2.GetComponent<UIEventListener>().onClick = null;
            btnStreng2.GetComponent<UIButton>().enabled = false;

            // A result of 0 counts as failure; any other value counts as success.
            if (data.result == 0)
            {
                isSuccess = false;
                qinahuacg_cg.SetActive(false);
                qinahuacg_sb.SetActive(true);
            }
            else {
                qinahuacg_cg.SetActive(true);
                qinahuacg_sb.SetActive(false);
                isSuccess = true;
            }

            // Invoke finds the method by its string name, so renaming ShowTipInfo silently stops
            // the follow-up.
            Invoke("ShowTipInfo",1.5f);
        }
        /// <summary>
        /// Chooses the failure or success text and sound from isSuccess.
        /// </summary>
        void ShowTipInfo()
        {
            string value;
            AudioVO fx = null;
            if (!isSuccess)
            {
                value = LanguageManager.Instance.GetValueByKey("strength_failed");
                fx = SoundsManager.Instance.GetAudioVoById(1140);
            }
            else
            {
                value = LanguageManager.Instance.GetValueByKey("strength_succes");
                fx = SoundsManager.Instance.GetAudioVoById(1139);
            }
            AudioManager.Instance.PlaySound(fx, gameObject);
            // Redraws from the same _vo object, so the display reflects whatever state that object
            // now holds.
            ShowEquipInfo(_vo);
            AlertMessageTip(value);

            btnStreng1.GetComponent<UIEventListener>().onClick = this.OnClickHandler;
            btnStreng1.GetComponent<UIButton>().enabled = true;
            btnStreng2.GetComponent<UIEventListener>().onClick = this.OnClickHandler;
            btnStreng2.GetComponent<UIButton>().enabled = true;
        }
        void GoodsInfoUpdate(int id)
        {
            ShowEquipInfo(_vo);
        }

        /// <summary>
        /// Drops the server-data subscription before the base close runs.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

  

        /// <summary>
        /// The button's name holds the goods id set by ShowEquipInfo or SetItem; int.Parse throws
        /// if it is not numeric.
        /// </summary>
        public void OnShowGoodsInfo(GameObject button)
        {
            int goodsId =int.Parse( button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }

        /// <summary>
        /// Redraws when the window comes back to the front; _vo must already be set by
        /// ShowEquipInfo.
        /// </summary>
        public override void OnFront()
        {
            base.OnFront();
            ShowEquipInfo(_vo);
        }

    }
}
