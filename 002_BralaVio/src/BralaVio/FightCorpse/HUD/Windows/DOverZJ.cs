/*
 * Shows one fixed reward chest, drop 10014. Its contents come from DropUtils.GetDropVO, and its
 * claim code is built locally by LocalManager.MakeLocalDrop instead of coming from the server. The
 * first item is shown as a 3D weapon model with its intro text, and items two and three fill icon
 * slots. A claim runs the payment check when there is a price, sends command 30005 with the code
 * and price, then shows GetGoodsWin and closes on the reply.
 */
using UnityEngine;
using System.Collections.Generic;

using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using SDK.Reference;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Local;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class DOverZJ : BaseWindow
    {
        private const int dropId = 10014;

        public GameObject sprKuGo;

        public GameObject btnPay;

        public UITexture imgItem1;

        public UITexture imgItem2;

        public UITexture imgItem3;

        public UILabel labItem2;

        public UILabel labItem3;

		public UILabel labTips, labWeapon, labMsg;
	
        public GameObject gun;

        public GameObject labPay;

        public GameObject labGet;
        
        public GameObject qinahuacg_cg;

        WeaponShow weaponShowBox;

        DropVO dropItem = null;

        private string code = string.Empty;

        public override void OnStart()
        {
            dropItem = DropUtils.GetDropVO(dropId, 30);

            btnPay.AddComponent<UIEventListener>().onClick = OnClickHandler;

            // Subscribed for the window's lifetime and removed in OnClose.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			
            base.OnStart();
            if (qinahuacg_cg != null)
            {
                SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
            }

            if (sprKuGo != null)
            {
                sprKuGo.SetActive(false);
            }

            // ShowPrice decides whether the price text msg2 appears; ShowButton picks the pay or
            // get caption.
            if (GiftManager.Instance.ShowPrice())
            {
				labMsg.text = dropItem.msg2;					
            }
            else
            {
				labMsg.text = string.Empty;					
            }

            if (GiftManager.Instance.ShowButton())
            {
                labGet.SetActive(false);
                labPay.SetActive(true);
            }
            else
            {
                labGet.SetActive(true);
                labPay.SetActive(false);
            }

            // InitUI must run after dropItem is loaded, because it reads the items and builds the
            // claim code.
            InitUI();
        }

        public void OnClickHandler(GameObject go)
        {
            if (dropItem.price > 0)
            {
                // SubmitHandler runs as the payment check's callback; a free chest submits
                // immediately.
                SceneManager.Instance.CurrentSence.PayMentCheck(dropItem.payid, SubmitHandler);
            }
            else
            {
                SubmitHandler();
            }
        }

        private void SubmitHandler()
        {
            CCMD30005 user = new CCMD30005();
            user.code = code;
            user.price = dropItem.price.ToString();
            SendDataToServer(30005, user);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 30005:
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        // No last-claim flag is passed, and the window closes after the first
                        // reply.
                        win.SetData(data.gotGoodsDic);
                    }
                    Close();

                    break;
            }
        }

        private void InitUI()
        {

            labTips.text = dropItem.msg1;

            List<int> list = new List<int>();
            foreach (ItemVO item in dropItem.items)
            {
                list.Add(item.id);
            }

            // The drop id and its item ids are registered locally, and the result, converted to a
            // string, becomes the code that SubmitHandler sends.
            code = LocalManager.Instance.MakeLocalDrop(dropId, list).ToString();


            ItemVO itemVO = dropItem.items[0];
            // Slot one's goods_id is looked up three ways: the basic goods data supplies
            // labWeapon's intro text, and the equip record built from the goods info supplies the
            // model.
            GoodsInfo info = GoodsListManage.Instance.MakeGoodsInfoByTypeId(itemVO.goods_id);

            GoodsBasic g = GoodsListManage.Instance.getBasicGood(itemVO.goods_id);

            EquipVO equipVO = EquipManager.Instance.GetEquipByGoodsInfo(info);
            imgItem1.mainTexture = BrateLix.Resources.ResourcesManager.Instance.LoadGoodsIcon(itemVO.icon);


            itemVO = dropItem.items[1];
            imgItem2.mainTexture = BrateLix.Resources.ResourcesManager.Instance.LoadGoodsIcon(itemVO.icon);
            labItem2.text = itemVO.name + "x" + itemVO.num;

            itemVO = dropItem.items[2];
            imgItem3.mainTexture = BrateLix.Resources.ResourcesManager.Instance.LoadGoodsIcon(itemVO.icon);
            labItem3.text = itemVO.name + "x" + itemVO.num;

            labWeapon.text = g.intro;
            // Each InitUI call adds a new WeaponShow component to gun, which then displays the
            // equip model.
            weaponShowBox = gun.AddComponent<WeaponShow>();
            weaponShowBox.ShowWeapon(equipVO, new Vector3(80, 100, -250), new Vector3(350, 350, 350));
        }

        public override void OnClose(GameObject button)
        {
            // Only the server-data subscription needs undoing here.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;

            base.OnClose(button);
        }
    }
}
