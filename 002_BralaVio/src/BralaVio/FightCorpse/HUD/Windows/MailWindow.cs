/*
 * Lists the player's mails under two tabs, each showing the mails of one type from MailManager,
 * and opens MailDetailWindow for a clicked row. OnStart selects the first tab, which clears and
 * rebuilds the rows, and refreshes both tabs' notice flags. Each row's GameObject name holds the
 * mail id, which OnShowMailDetail parses back to find the mail. Any 61001 reply, from a single
 * claim or from claim-all, rebuilds the current tab and shows the goods received.
 */
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Mail;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class MailWindow : BaseWindow
    {

        public UIButton btnXianShi;
        public UIButton btnRongYu;
        /// <summary>
        /// Entries 0 and 1 must carry NoticeItem components for SetNotice; every entry needs selbg,
        /// labSel, labNormal and Background children for OnTabClick.
        /// </summary>
        public GameObject[] tabsArr;

        public UIButton btnGetAllGoods;

        public UIScrollView listView;
        public UITable listContent;

        /// <summary>
        /// The tab whose list is shown; OnTabClick does nothing when this same tab is clicked
        /// again, so setting this to null forces a rebuild.
        /// </summary>
        private GameObject curSelTab;

        public override void OnAwake()
        {
            InitTab(tabsArr);
            transform.FindChild("Anchor_top/title/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_148");
            transform.FindChild("Anchor/List/tabs/btnXianShi/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_149");
            transform.FindChild("Anchor/List/tabs/btnXianShi/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_150");
            transform.FindChild("Anchor/List/tabs/btnRongYu/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_151");
            transform.FindChild("Anchor/List/tabs/btnRongYu/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_152");
            transform.FindChild("Anchor/btnGetAll/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_153");
            base.OnAwake();
        }

        public override void OnStart()
        {
            btnGetAllGoods.gameObject.AddComponent<UIEventListener>().onClick = OnGetAllGoods;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            OnTabClick(btnXianShi.gameObject);
            SetNotice();
            base.OnStart();
        }

        private void SetNotice()
        {
            NoticeManager.Instance.CheckMailNotice();
            tabsArr[0].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.MAIL_NOTICE1;
            tabsArr[1].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.MAIL_NOTICE2;
        }

        public override void OnTabClick(GameObject button)
        {
            if (curSelTab == button)
            {
                return;
            }
            // The scroll goes back to its start before the old rows are cleared and the new list
            // is built.
            listView.ResetPosition();
            clearList();
            curSelTab = button;
            foreach (GameObject btn in tabsArr)
            {
                // All tabs get the normal look first, so only the clicked tab ends up highlighted.
                btn.transform.Find("selbg").gameObject.SetActive(false);
                btn.transform.Find("labSel").gameObject.SetActive(false);
                btn.transform.Find("labNormal").gameObject.SetActive(true);
                btn.transform.Find("Background").gameObject.SetActive(true);
            }

            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);

            // A button whose name matches neither case is still highlighted but gets an empty
            // list.
            switch (button.name)
            {
                case "btnXianShi":
                    ShowFriendMailList();
                    break;
                case "btnRongYu":
                    ShowSysMailList();
                    break;
            }
            // Notice flags are checked again after every rebuild, because a claim may have changed
            // them.
            SetNotice();
        } 

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 61001:

                    // Clearing curSelTab gets past the same-tab check in OnTabClick, so the open
                    // tab is rebuilt from MailManager's current list.
                    GameObject temp = curSelTab;
                    curSelTab = null;
                    OnTabClick(temp);
                    // The goods window opens only when the reply lists at least one received
                    // goods.
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin goodsWin = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        goodsWin.SetData(data.gotGoodsDic);
                    }
                    break;

            }

        }

        private void clearList()
        {
            Transform tran;
            // Destroy takes effect at the end of the frame, so childCount does not change during
            // the loop, and rows built right after this call exist alongside the old ones until
            // then.
            for (int i = 0, len = listContent.transform.childCount; i < len; i++)
            {
                tran = listContent.transform.GetChild(i);
                Destroy(tran.gameObject);
            }
        }



        private void ShowFriendMailList()
        {
            foreach (MailVO mailVO in MailManager.Instance.mailList.Values)
            {
                // Type 2 mails go under btnXianShi and ShowSysMailList takes type 1 for btnRongYu,
                // so a mail of any other type appears under neither tab.
                if (mailVO.type == 2)
                {
                    AddMailItem(mailVO);
                }
            }
        }

        private void ShowSysMailList()
        {
            foreach (MailVO mailVO in MailManager.Instance.mailList.Values)
            {
                if (mailVO.type == 1)
                {
                    AddMailItem(mailVO);
                }
            }
        }

        private void AddMailItem(MailVO mailVO)
        {
            GameObject go = null;
            Transform trans = null;
            go = ResourcesManager.Instance.InstantiateHUDObject("MailItem");
            trans = go.transform;
            // The name stores the id as text for OnShowMailDetail to parse back; UIDragScrollView
            // lets a drag on a row scroll listView.
            go.name = mailVO.id+"";
            trans.FindChild("labTitle").GetComponent<UILabel>().text = mailVO.title;
            go.AddComponent<UIEventListener>().onClick = OnShowMailDetail;
            go.AddComponent<UIDragScrollView>().scrollView = listView;
            trans.parent = listContent.transform;
            // Zero local position and unit scale undo the world-space values kept by reparenting,
            // and repositionNow asks the table to lay out all rows on its next update.
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            listContent.repositionNow = true;
        }

        public void OnShowMailDetail(GameObject button)
        {
            MailVO mail = null;
            // A row name that is not an integer throws here, and an id that is no longer in
            // mailList opens nothing.
            int mailId = int.Parse(button.name);
            foreach (MailVO mailvo in MailManager.Instance.mailList.Values)
            {
                if (mailId == mailvo.id)
                {
                    mail = mailvo;
                    break;
                }
            }
            if (mail != null)
            {
                MailDetailWindow win = ShowWindow("MailDetailWindow").GetComponent<MailDetailWindow>();
                win.OnShowMailDetail(mail);
            }
        }

        private void OnGetAllGoods(GameObject button)
        {
            CCMD61001 cmd = new CCMD61001();
            // Sends the same command as a single claim but with id -1 in place of a mail id; the
            // reply goes through the same 61001 handling.
            cmd.id = -1;
            SendDataToServer((ushort)61001, cmd);
        }

        public override void OnClose(GameObject button)
        {
            // Unsubscribing stops a closed window from rebuilding its list on later replies.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
