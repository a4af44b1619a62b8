/*
 * Shows a series of end-of-dungeon reward chests, taken one at a time from
 * SceneManager.overDropList. Show removes the head entry and builds a DropVO holding the server
 * code plus only the configured items whose ids appear in the entry's itemStr, then fills three
 * item slots. The claim buttons run a payment check when the chest has a price, then send command
 * 30005 with the code. Each 30005 reply shows GetGoodsWin, counts one claim, and either shows the
 * next chest or closes after count claims.
 */
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using BrateLix.Net.Command;
using BrateLix.Net;



using BrateLix.Resources;
using BrateLix.Scene.VO;

using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;



namespace BralaVio.FightCorpse.HUD.Windows
{
    public class DOverJinXi : BaseWindow
    {
        private const int min = 2;

        private const int max = 3;

        public GameObject free;

        public GameObject pay;

        public UITexture item1;

        public UITexture item2;

        public UITexture item3;

        public GameObject btnGet;

        public GameObject btnPay;

        public GameObject btnClose;

        public UILabel labTips;

        public UILabel labMsg;

        public UILabel labFTips;

        public UILabel labFMsg;

        public UILabel labItem1;

        public UILabel labItem2;

        public UILabel labItem3;

        public GameObject labPay;

        public GameObject labGet;

        public GameObject sprKuGo;

        public GameObject qinahuacg_cg;

        DropVO dropItem = null;
        /// <summary>
        /// Server key of the chest on screen, sent back with the claim.
        /// </summary>
        private string code = string.Empty;

        /// <summary>
        /// Claims needed before the window closes; reset to 3 in OnStart.
        /// </summary>
        private int count = 3;

        /// <summary>
        /// Replies received so far; it drives the layout choice and isSubmit.
        /// </summary>
        private int getCount = 0;

        /// <summary>
        /// True only for the last claim (getCount == count - 1); the value is passed to
        /// GetGoodsWin.
        /// </summary>
        bool isSubmit = false;

        public override void OnStart()
        {
            // Both buttons share one handler, and the chest's price decides whether a payment
            // check runs.
            btnGet.AddComponent<UIEventListener>().onClick = GetHandler;

            btnPay.AddComponent<UIEventListener>().onClick = GetHandler;

            if (btnClose != null)
            {
                btnClose.AddComponent<UIEventListener>().onClick = TOnClose;
            }

            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            // Lets DOverDelegate.Run bring the window back to scale one after OnReceiveServerData
            // shrinks it to zero.
            DOverDelegate.Instance.Add(setA);

            // Lets DropBoxDelegate close the window through tClose; removed again in OnClose.
            DropBoxDelegate.Instance.Add(tClose);

            Show();

            base.OnStart();
            if (qinahuacg_cg != null)
            {
                SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
            }

            count = 3;
            if (sprKuGo != null)
            {
                sprKuGo.SetActive(false);
            }
        }

        private void Show()
        {
            dropItem = null;
            if (SceneManager.Instance.overDropList != null && SceneManager.Instance.overDropList.Count > 0)
            {
                TDropVO drop = SceneManager.Instance.overDropList[0];
                // The configured drop is copied field by field into a new DropVO with its own
                // items list, so the configured drop's list is never changed.
                DropVO dVO = DropManager.Instance.GetDropVOById(drop.drop_id);
                dropItem = new DropVO();
                dropItem.id = dVO.id;
                dropItem.msg1 = dVO.msg1;
                dropItem.msg2 = dVO.msg2;
                dropItem.price = dVO.price;
                dropItem.payid = dVO.payid;

                dropItem.serverKey = drop.code;

                dropItem.items = new List<ItemVO>();

                // itemStr holds item ids separated by '|'. A configured item is kept once for
                // every matching id, in configured order. Example: itemStr "5|9|12" with
                // configured items 3, 5, 9, 12 keeps 5, 9 and 12.
                string[] str = drop.itemStr.Split('|');

                foreach (ItemVO iVO in dVO.items)
                { 
                    for(int i =0;i<str.Length;i++)
                    {
                        if (iVO.id == int.Parse(str[i]))
                        {
                            dropItem.items.Add(iVO);
                        }
                    }
                }
                // Consuming the entry makes the next Show call move on to the following chest.
                SceneManager.Instance.overDropList.RemoveAt(0);
            }

            // getCount 2 is the third chest, which uses the pay layout; earlier chests use the
            // free layout.
            if (getCount == 2)
            {
                pay.SetActive(true);
                free.SetActive(false);
            }
            else
            {
                pay.SetActive(false);
                free.SetActive(true);
            }


            if (getCount == count - 1)
            {
                isSubmit = true;
            }
            else
            {
                isSubmit = false;
            }


            if (dropItem != null)
            {
                // labMsg shows msg2 only when GiftManager.ShowPrice is true, while the free
                // group's labFMsg always shows it.
                if (SDK.Reference.GiftManager.Instance.ShowPrice())
                {
					labMsg.text = dropItem.msg2;					
                }
                else
                {
					labMsg.text = string.Empty;					
                }

                if (SDK.Reference.GiftManager.Instance.ShowButton())
                {
                    labGet.SetActive(false);
                    labPay.SetActive(true);
                }
                else
                {
                    labGet.SetActive(true);
                    labPay.SetActive(false);
                }

                labTips.text = dropItem.msg1;

				labFTips.text = dropItem.msg1;
				labFMsg.text = dropItem.msg2;


                code = dropItem.serverKey;

                // The layout expects at least three kept items; each slot shows an icon and "name
                // x count".
                ItemVO vo = dropItem.items[0];
                item1.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
                labItem1.text = vo.name + "x" + vo.num;

                vo = dropItem.items[1];
                item2.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
                labItem2.text = vo.name + "x" + vo.num;

                vo = dropItem.items[2];
                item3.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
                labItem3.text = vo.name + "x" + vo.num;

            }
            else
            {
                // With no chest to show, the window closes.
                Close();
            }
        }


        private void setA()
        {
            transform.localScale = Vector3.one;
        }

        private void GetHandler(GameObject go)
        {
            if (dropItem.price > 0)
            {
                // PayMentCheck is given SubmitHandler as its callback; free chests submit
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


        //接收一系列数据
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 30005:

                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        win.SetData(data.gotGoodsDic, isSubmit);
                    }

                    // Example with count 3: replies 1 and 2 call Show for the next chest, and
                    // reply 3 closes the window.
                    getCount++;
                    if (getCount == count)
                    {
                        Close();

                    }
                    else
                    {
                        Show();
                    }

                    // Shrinking to zero after GetGoodsWin opens keeps this window out of view
                    // until setA restores its scale.
                    transform.localScale = Vector3.zero;
                    break;
            }

        }


        /// <summary>
        /// Undoes every registration made in OnStart and clears BaseAIController.isStop.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            DropBoxDelegate.Instance.Remove(tClose);

            DOverDelegate.Instance.Remove(setA);

            BaseAIController.isStop = false;


            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;

            base.OnClose(button);
        }


        private void TOnClose(GameObject button)
        {
            tClose();
        }

        private void tClose()
        {
            // The close button and DropBoxDelegate also call FuBenEndTimerWin.Submit before
            // closing; the final-claim path calls Close directly and skips this.
            FuBenEndTimerWin.Instance.Submit();
            BaseAIController.isStop = false;
            Close();
        }
    }
}
