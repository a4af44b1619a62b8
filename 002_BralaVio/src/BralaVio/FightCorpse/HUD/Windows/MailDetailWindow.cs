/*
 * Shows one mail's text and its single attached reward, and sends the claim request for that mail
 * to the server. MailWindow opens this window and then calls OnShowMailDetail with a MailVO.
 * OnStart wires the claim button and subscribes to server data, and OnClose unsubscribes. A reply
 * to command 61001 closes the window only while the reward block is still visible.
 */
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Mail;
using BrateLix.Scene.VO.BackPack;
using UnityEngine;
using System;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class MailDetailWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public UILabel labawardNum;
        public UISprite awardIcon;
        public UITexture goodsIcon;
        public UISprite goodsbg;
        public UILabel labContent;
        public UIButton btnGetGoods;
        public GameObject goods_content;

        /// <summary>
        /// The mail currently shown, set by OnShowMailDetail and read by OnGetGoods to fill the
        /// claim request's id.
        /// </summary>
        private MailVO mailVO;

        public MailDetailWindow()
        {
        }

        public override void OnStart()
        {
            transform.FindChild("Anchor/btnGetAll/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_10");
            btnGetGoods.gameObject.AddComponent<UIEventListener>().onClick = OnGetGoods;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.OnStart();
        }

        private void OnGetGoods(GameObject button)
        {
            CCMD61001 cmd = new CCMD61001();
            cmd.id = mailVO.id;
            SendDataToServer((ushort)61001, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 61001:
                    {
                        // A mail without a reward hides goods_content and sends its own claim, so
                        // that reply leaves the window open for reading; a reward claimed with the
                        // button closes it.
                        if (goods_content.activeInHierarchy) Close();
                    }
                    break;

            }
        }

        public void OnShowMailDetail(MailVO vo)
        {
            mailVO = vo;
            // award is split on '|'. A leading type from 1 to 4 is a currency followed by its
            // amount: for example, "2|50" shows the cash sprite with X50. Any other leading number
            // is a goods id followed by a star level and a count: "1001|3|2" shows three stars if
            // that goods is equipment, and X2.
            if (mailVO.award != string.Empty)
            {
                string[] strs = mailVO.award.Split('|');
                int contentType = int.Parse(strs[0]);
                goodsbg.gameObject.SetActive(false);
                if (contentType == 1)
                {
                    awardIcon.spriteName = "gold";
                    labawardNum.text = "X" + strs[1];
                }
                else if (contentType == 2)
                {
                    awardIcon.spriteName = "cash";
                    labawardNum.text = "X" + strs[1];
                }
                else if (contentType == 3)
                {
                    awardIcon.spriteName = "energy01";
                    labawardNum.text = "X" + strs[1];
                }
                else if (contentType == 4)
                {
                    awardIcon.spriteName = "love";
                    labawardNum.text = "X" + strs[1];
                }
                else
                {
                    awardIcon.gameObject.SetActive(false);
                    goodsbg.gameObject.SetActive(true);

                    // If no basic goods matches the id, the icon and stars are left as they were,
                    // but the count from strs[2] is still shown.
                    GoodsBasic goodVO = GoodsListManage.Instance.getBasicGood(contentType);
                    if (goodVO != null)
                    {
                        if (!EquipManager.Instance.isEquip(goodVO.type))
                        {
                            // Only the non-equipment branch sets the texture and its fixed 78x78
                            // size, and it shows zero stars; the equipment branch only sets the
                            // star level.
                            goodsIcon.mainTexture = goodVO.goodsIcon(); ;
                            goodsIcon.width = goodsIcon.height = 78;
                            EquipUtils.ShowStar(goodsbg.transform, 0);
                        }
                        else
                        {
                            int starLevel = int.Parse(strs[1]);
                            EquipUtils.ShowStar(goodsbg.transform, starLevel);
                        }
                    }
                    labawardNum.text = "X" + strs[2];
                }
            }
            else
            {
                // With no reward, the reward block and the claim button are hidden and the claim
                // is sent at once without user input.
                goods_content.SetActive(false);
                transform.FindChild("Anchor/btnGetAll/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_10");
                btnGetGoods.gameObject.SetActive(false);
                CCMD61001 cmd = new CCMD61001();
                cmd.id = mailVO.id;
                SendDataToServer((ushort)61001, cmd);
            }
            labContent.text = mailVO.content;
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
