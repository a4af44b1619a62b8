/*
 * Equipment and model page: initUI finds the slot children, puts a WeaponItem into each slot,
 * wires drag and turn buttons to a RehandlingPlayer model, and caches DelegateBagWindow.
 * ShowPlayerEquip fills the slots from the local player's equipped goods, or from playerBaseVo's
 * goodsList when that is set. ChangeEquip and UnLoadEquip map an equip type to a slot and set or
 * clear its item. Slot clicks and the info button are forwarded to DelegateBagWindow, and bag
 * updates come back through OnEquipGoodsCallBack. ChangeEquip and UnLoadEquip share the obj field
 * to pass the chosen slot.
 */
using UnityEngine;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.HUD.DelegateClass;
using System.Collections.Generic;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Characters;


namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 玩家装备与捏脸页面
    /// </summary>
    public class PlayerInfoUI : GameBehaviour
    {

        /// <summary>
        /// Cached from DelegateBagWindow.Instance in initUI; OnChangeTypeHandler checks it for
        /// null, but the item and weapon click handlers do not.
        /// </summary>
        private DelegateBagWindow delegayeBag;

        private Transform thisTrans;
        private Transform clothes;
        private Transform fashion;
        private Transform gun1;
        private Transform hat;
        private Transform pants;
        private Transform shoes;
        private GameObject clothesObj;
        private GameObject fashionObj;
        private GameObject gun1Obj;
        private GameObject hatObj;
        private GameObject pantsObj;
        private GameObject shoesObj;
        private Transform playerTrans;
        private GameObject playerObj;

        private RehandlingPlayer playerCls;

        private Transform btnInfo;
        private UILabel btnTxt;

        /// <summary>
        /// Holds the slot chosen by the last ChangeEquip or UnLoadEquip and keeps that value
        /// between calls.
        /// </summary>
        private GameObject obj;
        private UITexture icon;

        private UIButton btnTrunRight;
        private UIButton btnTrunLeft;

        //是否是好友查看
        public PlayerBaseVo playerBaseVo;
        



        public override void OnAwake() 
        {
            base.OnAwake();
            // The UI is built in OnAwake so the slots exist before OnStart fills them through
            // ShowPlayerEquip.
            initUI();
        }


        public override void OnStart()
        {
            ShowPlayerEquip();
            base.OnStart();
        }


        /// <summary>
        /// 更换按钮文字提示
        /// </summary>
        public void ShowBtnTxt(string txt) 
        {
            btnTxt.text = txt;
        }


        /// <summary>
        /// 武器交换事件通知 卸下武器
        /// </summary>
        private void OnClickWeapon(GameObject go)
        {
            // The slot's labID label must hold an integer; -1 means there is nothing to act on.
            int type = int.Parse(go.transform.FindChild("labID").GetComponent<UILabel>().text);
            if (type != -1)
                delegayeBag.RunSelOnBody(type);
        }

        //转换模式事件
        private void OnChangeTypeHandler(GameObject go) 
        {
            if (delegayeBag != null)
            {
                delegayeBag.RunChangeType();
            }
        }


        //初始化按钮和人物容器
        private void initUI ()
        {
            thisTrans = this.transform;
            clothes = thisTrans.FindChild("clothes");
            fashion = thisTrans.FindChild("fashion");
            gun1 = thisTrans.FindChild("gun1");
            hat = thisTrans.FindChild("hat");
            pants = thisTrans.FindChild("pants");
            playerTrans = thisTrans.FindChild("playerBox");
            playerObj = playerTrans.gameObject;
            shoes = thisTrans.FindChild("shoes");
            btnInfo = thisTrans.FindChild("btnInfo");
            // The info button is optional; when it is missing, btnTxt stays null and ShowBtnTxt
            // cannot be used.
            if (btnInfo != null)
            {
                btnTxt = btnInfo.FindChild("Label").GetComponent<UILabel>();
                btnInfo.gameObject.AddComponent<UIEventListener>().onClick = OnChangeTypeHandler;
            }
            // Slot labels and items are built only when a clothes child exists; in that case the
            // other slot children are assumed to exist too.
            if (clothes != null)
            {
                //更换掉的武器框
                clothes.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_135");
				gun1.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_136");
				fashion.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_137");//装饰

				hat.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_138");//头盔
				shoes.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_140");//鞋子

				pants.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_141");//裤子





                clothesObj = MakeWeaponItem(clothes);
                gun1Obj = MakeWeaponItem(gun1);
                hatObj = MakeWeaponItem(hat);
                shoesObj = MakeWeaponItem(shoes);
                pantsObj = MakeWeaponItem(pants);
                fashionObj = MakeWeaponItem(fashion);
            }

            // Dragging the player box rotates the model through OnDragHandler.
            playerObj.AddComponent<UIEventListener>().onDrag = OnDragHandler;

            btnTrunRight = thisTrans.FindChild("btnTrunRight").GetComponent<UIButton>();
            btnTrunRight.gameObject.AddComponent<UIEventListener>().onClick = OnTrunHandler;

            btnTrunLeft = thisTrans.FindChild("btnTrunLeft").GetComponent<UIButton>();
            btnTrunLeft.gameObject.AddComponent<UIEventListener>().onClick = OnTrunHandler;

            playerCls = playerObj.AddComponent<RehandlingPlayer>();
            // The model starts with the local role's info; ReFreshData later swaps in another
            // player's info.
            playerCls.playerBaseVo = RoleManager.Instance.roleBaseInfo;
        


            delegayeBag = DelegateBagWindow.Instance;
        }


        //制作武器界面
        private GameObject MakeWeaponItem(Transform parent)
        {
            Transform itemTran = null;
            // Every slot gets its own WeaponItem instance, resized to 98 by 98, with the slot
            // background and a slightly moved icon.
            GameObject item = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");

            WeaponItem cItem = item.GetComponent<WeaponItem>();
            cItem.width = 98;
            cItem.height = 98;

            cItem.bg.spriteName = "bbzbk01";
            cItem.icon.transform.localPosition = new Vector3(-1, 3, 0);

            itemTran = cItem.transform;

			// Reparented with unit scale and zero position so the item sits centered in its slot.
			itemTran.parent = parent as Transform;
			itemTran.localScale = Vector3.one;
			itemTran.localPosition = Vector3.zero;

            // The slot starts empty, and clicking the item sends its EquipVO to the bag window
            // through OnItemClick.
            cItem.SetData(null);
			cItem.ClickItemDelegateEvent = OnItemClick;
			return item;
        }

        private void OnItemClick(EquipVO item)
        {
            delegayeBag.RunSelOnBody(item);
        }

        public void ShowPlayerEquip()
        {
            // Without playerBaseVo the local player's equipped goods are shown; otherwise the
            // other player's goodsList is used. Both paths pass isShow false, so only the slots
            // change and the model does not.
            if (playerBaseVo == null)
            {
                Dictionary<int, GoodsInfo> dic = GoodsListManage.Instance.CurEquipGoodsList;

                if (dic != null)
                {
                    foreach (GoodsInfo item in dic.Values)
                    {
                        if (item != null)
                        {
                            if (EquipManager.Instance.isEquip(item.type))
                            {
                                ChangeEquip(item.id, false);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (GoodsInfo item in playerBaseVo.goodsList)
                {
                    if (EquipManager.Instance.isEquip(item.type))
                    {
                        ChangeEquip(item.id, false, item);
                    }
                }
            }
        }

        public void Dispose()
        {
        }


        // 装备 背包中装备或者 已经装备中
        private void WREquip(int id)
        {

            ChangeEquip(id, true);
        }


        private void ChangeEquip(int id, bool isShow)
        {
            ChangeEquip(id, isShow, null);
        }



        /// <summary>  更换新的装备
        /// id 物品ID
        /// isShow  是否显示到模型上
        /// </summary>
        private void ChangeEquip(int id, bool isShow, GoodsInfo goodsInfo)
        {
            EquipVO item = null;
            // Without a GoodsInfo, the equip is found by id; with one, it is built from that
            // specific item.
            if (goodsInfo == null)
            {
                item = EquipManager.Instance.GetEquipById(id);
            }
            else 
            {
                item = EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);
            }
            if (item != null)
            {
                // Equip types map to slots as follows: 1 gun, 2 hat, 5 fashion, 6 clothes, 7
                // pants, 8 shoes.
                switch (item.type)
                {
                    case 1:
                        obj = gun1Obj;
                        break;
                    case 2:
                        obj = hatObj;
                        break;
                    case 6:
                        obj = clothesObj;
                        break;
                    case 7:
                        obj = pantsObj;
                        break;
                    case 8:
                        obj = shoesObj;
                        break;
                    case 5:
                        obj = fashionObj;
                        break;
                }
                if (obj != null)
                {
                    WeaponItem cItem = obj.GetComponent<WeaponItem>();
                    cItem.SetData(item);
                    // The icon is set to 78 by 78 so it fits inside the 98-pixel slot.
                    icon = obj.transform.FindChild("icon").GetComponent<UITexture>();
                    icon.width = 78;
                    icon.height = 78;

                    Transform star = obj.transform.FindChild("Star");
                    if (star != null)
                    {
                        // The star is moved 2 units up from where it is now, so repeated calls on
                        // the same slot add up.
                        Vector3 v3 = star.localPosition;
                        v3.y = v3.y + 2;
                        star.localPosition = v3;
                    }

                    // The 3D model changes only when isShow is true and the model component
                    // exists.
                    if (isShow && playerCls != null)
                        playerCls.ChangeEquip(item);
                }
            }
        }

        /// <summary>
        /// 卸載裝備
        /// </summary>
        /// <param name="id">裝備ID</param>
        private void UnLoadEquip(int id)
        {
            EquipVO item = EquipManager.Instance.GetEquipById(id);

            if (item != null)
            {
                switch (item.type)
                {
                    case 1:
                        obj = gun1Obj;
                        break;
                    case 2:
                        obj = hatObj;
                        break;
                    case 6:
                        obj = clothesObj;
                        break;
                    case 7:
                        obj = pantsObj;
                        break;
                    case 8:
                        obj = shoesObj;
                        break;
                    case 5:
                        obj = fashionObj;
                        break;
                }
                if (obj != null)
                {
                    WeaponItem cItem = obj.GetComponent<WeaponItem>();
                    cItem.SetData(null);

                }
            }
        }

        /// <summary>
        /// 装备回调
        /// </summary>
        public void OnEquipGoodsCallBack(int id, bool isEquip)
        {
            // Goods that are not equipment types are ignored, as are ids with no GoodsInfo.
            GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(id);
            if (goodsInfo != null)
            {
                if (EquipManager.Instance.isEquip(goodsInfo.type))
                {
                    if (isEquip)
                    {
						// When something is equipped, only fashion (type 5) also updates the
						// model; other types update just their slot.
						ChangeEquip(id, goodsInfo.type == 5);
                    }
                    else 
                    {
                        // Unequipping clears the slot with SetData(null) and leaves the model as
                        // it is.
                        UnLoadEquip(id);
                    }
                }
            }
        }

        public void ReFreshData(PlayerBaseVo userInfo)
        {
            playerCls.playerBaseVo = userInfo;
            // Replacing the info and calling ShowPlayer redraws the model for a different player.
            playerCls.ShowPlayer();
        }


        //===========================================================玩家对象控制================
        private void OnDragHandler(GameObject go, Vector2 delta)
        {
            // The implicit bool check is false when the component is missing or destroyed.
            if (playerCls)
                playerCls.OnDragMove(delta);
        }

        private void OnTrunHandler(GameObject go)
        {
            Vector2 position = Vector2.zero;

            if (playerCls)
            {
                // The buttons are told apart by name: right sends +60 on x and left sends -60, so
                // one click acts like a 60-unit horizontal drag.
                if (go.name == btnTrunRight.name)
                    position.x = 60f;
                else
                    position.x = -60f;
                playerCls.OnDragMove(position);
            }
        }

    
        public void SetPlayerTop(float z)
        {
            playerCls.SetPlayerTop(z);
        }
    }
}
