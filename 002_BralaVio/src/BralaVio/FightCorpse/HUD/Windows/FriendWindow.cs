/*
 * Drives a four-tab friends panel (friend list, keyword search, incoming applications,
 * recommendations), each a scroll list of FriendItem prefabs under its own panel. Initialize
 * localizes labels and subscribes to server data, OnStart opens the first tab and asks
 * FriendManager for the friend list, and OnClose removes the subscription. The shared listView and
 * listContent fields point at whichever panel OnTabClick or a Show method last chose, and
 * AddFriendItem adds rows into them. Row buttons send friend commands through SendDataToServer,
 * keeping the acted-on row in selFriendItem, and OnReceiveServerData rebuilds the affected lists
 * from FriendManager data when replies arrive.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using UnityEngine;
    using System.Collections.Generic;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.HUD.Windows;
    using BrateLix.Scene.VO.Friend;
    using BrateLix.Scene.Friend;
    using BralaVio.FightCorpse.Common;

    public class FriendWindow : BaseWindow
    {

        public UIButton btnFriendList;
        public UIButton btnSearchFriend;
        public UIButton btnAppList;
        public UIButton btnRecommList;

        /// <summary>
        /// Tab buttons in order; index 2 is treated as the applications tab by SetNotice and the
        /// 15500 reply, and each needs selbg, labSel, labNormal and Background children for
        /// OnTabClick.
        /// </summary>
        public GameObject[] tabsArr;
        public UIButton btnDeleteFriend;
        public UIButton btnSearch;
        public UIInput txtKeyWord;
        public UIButton btnAddFriend;
        public GameObject friendList;
        public GameObject searchList;
        public GameObject applyList;
        public GameObject recommList;
        UIScrollView listView;

        UITable listContent;
        public override void Initialize()
        {
            // Fills the fixed tab and button captions with localized text; if a path is not found,
            // FindChild returns null and the GetComponent call throws.
            transform.FindChild("Anchor_Content/offset/friendList/btnChallenge/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_173");
            transform.FindChild("Anchor_Content/offset/friendList/btnDelete/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_174");

            transform.FindChild("Anchor_Content/offset/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_175");
            transform.FindChild("Anchor_Content/offset/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_176");
            transform.FindChild("Anchor_Content/offset/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_177");
            transform.FindChild("Anchor_Content/offset/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_178");
            transform.FindChild("Anchor_Content/offset/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_179");
            transform.FindChild("Anchor_Content/offset/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_180");
            transform.FindChild("Anchor_Content/offset/tabs/btn4/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_181");
            transform.FindChild("Anchor_Content/offset/tabs/btn4/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_182");
            transform.FindChild("Anchor_Content/offset/searchList/btnAdd/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_183");

            transform.FindChild("Anchor_Content/offset/searchList/Input/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_184");
            transform.FindChild("Anchor_Content/offset/searchList/Input/btnSearch/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_185");

            // Replies to every command arrive in OnReceiveServerData until OnClose removes this
            // handler.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            //Button Events Bind
            btnSearch.gameObject.AddComponent<UIEventListener>().onClick = OnSerachClick;
            btnAddFriend.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
            btnDeleteFriend.gameObject.AddComponent<UIEventListener>().onClick = OnDeleteFriendClick;

            base.Initialize();

            // Cleared first so the title bar holds exactly these three entries: no title type plus
            // the Love and FriendNum counters.
            mTitleInfo.Clear();
            mTitleInfo.Add(TitleType.None);
            mTitleInfo.Add(TitleType.Love);
            mTitleInfo.Add(TitleType.FriendNum);

            InitTab(tabsArr);
        }
        public override void OnStart()
        {   
            // Selecting the first tab only shows the friend panel; its rows are built by
            // ShowFriendList when a 15600 to 15602 reply of type 0 arrives.
            OnTabClick(btnFriendList.gameObject);
            getFriendList();
            SetNotice();
            base.OnStart();
        }
        private void getFriendList()
        {
            FriendManager.Instance.GetUserList(0);
        }
        GameObject curSelTab;
        GameObject selFriendItem;
        public override void OnTabClick(GameObject button)
        {
            // Clicking the already selected tab does nothing; the 15500 handler clears curSelTab
            // to get a redraw past this check.
            if (curSelTab == button)
            {
                return;
            }

            // A row picked on the previous tab is forgotten when switching panels.
            if (selFriendItem != null)
            {
                selFriendItem = null;
            }

            curSelTab = button;

            //先隐藏所以iten
            foreach (GameObject item in tabsArr)
            {
                // Every tab is reset to its normal look before the clicked one is highlighted.
                item.transform.Find("selbg").gameObject.SetActive(false);
                item.transform.Find("labSel").gameObject.SetActive(false);
                item.transform.Find("labNormal").gameObject.SetActive(true);
                item.transform.Find("Background").gameObject.SetActive(true);
            }
            //点击时选中一个item
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);

            // All four panels are hidden, then the one matching the button's GameObject name is
            // shown and becomes the target of listView and listContent; a name other than btn1 to
            // btn4 leaves every panel hidden and listView unchanged.
            friendList.SetActive(false);
            searchList.SetActive(false);
            applyList.SetActive(false);
            recommList.SetActive(false);
            switch (button.name)
            {
                case "btn1":
                    friendList.SetActive(true);
                    listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
                    listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
                    break;
                case "btn2":
                    searchList.SetActive(true);
                    listView = searchList.transform.FindChild("ListView").GetComponent<UIScrollView>();
                    listContent = searchList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
                    break;
                case "btn3":
                    applyList.SetActive(true);
                    listView = applyList.transform.FindChild("ListView").GetComponent<UIScrollView>();
                    listContent = applyList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
                    // Applications and recommendations are rebuilt on every visit from
                    // FriendManager's cached data, while the friend and search panels keep their
                    // current rows.
                    ShowApplyList();
                    break;
                case "btn4":
                    recommList.SetActive(true);
                    listView = recommList.transform.FindChild("ListView").GetComponent<UIScrollView>();
                    listContent = recommList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
                    ShowRecommFriendList();
                    break;
            }
            // Raises the list's depth so it draws over the other panels; listView must already
            // have been set by a case here or an earlier call.
            NGUITools.BringForward(listView.gameObject);
        }

       

        private void OnSerachClick(GameObject button)
        {
            // Blank or whitespace-only keywords send nothing; results come back as a 15601 reply
            // handled by OnServerCallBack.
            if (txtKeyWord.value.Trim() == string.Empty)
            {
                return;
            }
            CCMD15601 cmd = new CCMD15601();
            cmd.keyword = txtKeyWord.value.Trim();
            SendDataToServer(15601,cmd);
        }


        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Commands 15600 to 15602 share the SCMD15600 reply and are told apart by its type
            // field.
            switch (cmd)
            {
                case 15600:
                case 15601:
                case 15602:
                    OnServerCallBack(data as SCMD15600);
                    break;
                // 15603 answers an accept, refuse or viewed-mark request; both lists and the tab
                // badge are rebuilt, and because ShowFriendList runs last, listView and
                // listContent end up on the friend panel whatever tab is open.
                case 15603:
                    ShowApplyList();
                    ShowFriendList();
                    SetNotice();
                    break;
                // 15604 confirms a deletion started by OnRequestDeleteFriend; the row is reached
                // again through selFriendItem and its player_id removed from the cached friend
                // dictionary before the redraw.
                case 15604:
                    FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
                    FriendManager.Instance.friendList.Remove(confirmFriendItem.friendVO.player_id);
                    selFriendItem = null;
                    ShowFriendList();
                    break;
                // 15500 carries new applications; if the applications tab is open, curSelTab is
                // nulled so OnTabClick passes its same-tab check and redraws the list.
                case 15500:
                    if (data.friendApplyList.Count > 0)
                    {
                        SetNotice();
                        if (curSelTab==tabsArr[2].gameObject)
                        {
                            curSelTab = null;
                            OnTabClick(tabsArr[2].gameObject);
                        }
                    }
                    break;
            }
        }

        private void SetNotice()
        {
            // Recomputes friend notices, then shows or hides the badge on the applications tab
            // from FRIEND_NOTICE1.
            NoticeManager.Instance.ChecFriendNotice();
            tabsArr[2].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.FRIEND_NOTICE1;
        }

        private void OnServerCallBack(SCMD15600 data)
        {
            // Type 1 is a search result and is drawn from the reply's own userList; type 0 redraws
            // friends from FriendManager's cache; any other type is ignored.
            if (data.type == 1)
            {
                ShowSearchList(data.userList);
            }
            else if (data.type == 0)
            {
                ShowFriendList();
            }
        }

        private void ClearList()
        {
            // Unity's Destroy takes effect only at the end of the frame, so children stay in place
            // during the loop and index i stays valid.
            int childCount = listContent.transform.childCount;
            for (int i = 0, count = childCount; i < count; i++)
            {
                Transform tran = listContent.transform.GetChild(i);
                Destroy(tran.gameObject);
            }
        }

        private void ShowFriendList()
        {
            // Always targets the friend panel, even when another tab is showing; rows are type 0.
            listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();

            ClearList();
            foreach (FriendVO item in FriendManager.Instance.friendList.Values)
            {
                AddFriendItem(0, item);
            }
        }

        private void ShowSearchList(List<FriendVO> userList)
        {
            // Draws into whichever panel is current, the search panel after a search from that
            // tab; rows are type 1.
            ClearList();
            foreach (FriendVO item in userList)
            {
                AddFriendItem(1, item);
            }

        }

        private void ShowApplyList()
        {
            listView = applyList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = applyList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
            ClearList();
            // isSent becomes true if any application still has state 0.
            bool isSent = false;
            foreach (FriendVO item in FriendManager.Instance.applyList.Values)
            {
                if (item.state == 0)
                {
                    isSent = true;
                }
                AddFriendItem(2, item);
            }

            // One 15603 request with type 0 is sent per rebuild that found such an entry; its
            // reply reaches the 15603 case, which rebuilds this list again.
            if (isSent)
            {
                CCMD15603 cmd1 = new CCMD15603();
                cmd1.type = 0;
                SendDataToServer(15603, cmd1);
            }
        }

        private void ShowRecommFriendList()
        {
            // Called from OnTabClick after listContent already points at this panel, so the clear
            // and the re-pointing act on the same list; rows come from FriendManager.recommList.
            ClearList();
            listView = recommList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = recommList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
            foreach (FriendVO item in FriendManager.Instance.recommList)
            {
                AddFriendItem(3, item);
            }
        }

        private void AddFriendItem(int type, FriendVO friendVO)
        {
            // type chooses which handlers the row's buttons get: 0 friend, 1 search result, 2
            // application, 3 recommendation; other values leave the buttons unbound.
            GameObject friendItem = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject("FriendItem");

            FriendItem item1 = friendItem.GetComponent<FriendItem>();

            item1.SetDate(friendVO, type);

            // The same btnViewInfo and btnGive buttons mean delete and give love on a friend row,
            // but accept and refuse on an application row.
            if (type==0)
            {
                item1.btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnDeleteFriendClick;
                item1.btnGive.gameObject.AddComponent<UIEventListener>().onClick = OnGiveFriendLove;
            }
            else if (type == 1)
            {
                item1.btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
                item1.btnGive.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
                item1.btnAdd.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
            }
            else if (type == 2)
            {
                item1.btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnAgreedAddClick;
                item1.btnGive.gameObject.AddComponent<UIEventListener>().onClick = OnRefuseAddClick;
            }
            else if (type == 3)
            {
                item1.btnAdd.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
            }

            // Dragging a row scrolls the list it belongs to.
            friendItem.AddComponent<UIDragScrollView>().scrollView = listView;

            Transform tran = friendItem.transform;
            // Parenting under the UITable, then zeroing position and setting scale 1 keeps the
            // prefab's size; repositionNow makes the table lay out all rows on its next update.
            tran.parent = listContent.transform;
            tran.localPosition = Vector3.zero;
            tran.localScale = Vector3.one;
            // A click on the row itself, rather than one of its buttons, opens the user info
            // window through OnSelItem.
            friendItem.gameObject.AddComponent<UIEventListener>().onClick = OnSelItem;
            listContent.repositionNow = true;
        }

        //当选中某个好友item
        public void OnSelItem(GameObject button)
        {
            // Stores the clicked row and passes its player_id to a newly shown UserInfoWindow.
            selFriendItem = button;
            GameObject window = ShowWindow("UserInfoWindow");
            window.GetComponent<UserInfoWindow>().uid = selFriendItem.GetComponent<FriendItem>().friendVO.player_id;
        }

        private void OnAddFriendClick(GameObject button)
        {
            // Row buttons sit two levels below the FriendItem root, so parent.parent is the row;
            // the request goes through FriendManager.ApplyAddFriend rather than a command sent
            // here.
            selFriendItem = button.transform.parent.parent.gameObject;
            FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
            int uid = confirmFriendItem.friendVO.player_id;
            FriendManager.Instance.ApplyAddFriend(uid);
        }

        private void OnDeleteFriendClick(GameObject button)
        {
            selFriendItem = button.transform.parent.parent.gameObject;
            // Only stores the row and asks for confirmation; OnRequestDeleteFriend sends the
            // delete once the user confirms.
            AlertConfirm(LanguageManager.Instance.GetValueByKey("DELETE_FRIEND_CONFIRM"), OnRequestDeleteFriend);
        }

        private void OnRequestDeleteFriend()
        {
            FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
            int uid = confirmFriendItem.friendVO.player_id;
            // The reply arrives as 15604 and relies on selFriendItem still pointing at this row.
            CCMD15604 cmd1 = new CCMD15604();
            cmd1.uid = uid;
            SendDataToServer(15604, cmd1);
        }
        private void OnAgreedAddClick(GameObject button)
        {
            selFriendItem = button.transform.parent.parent.gameObject;
            FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
            int uid = confirmFriendItem.friendVO.player_id;
            // In 15603, type 1 accepts the application from uid, type 2 refuses it and type 0 is
            // the viewed mark sent by ShowApplyList.
            CCMD15603 cmd1 = new CCMD15603();
            cmd1.type = 1;
            cmd1.uid = uid;
            SendDataToServer(15603, cmd1);
        }

        private void OnRefuseAddClick(GameObject button)
        {
            selFriendItem = button.transform.parent.parent.gameObject;
            // Refusal also waits for confirmation before OnRefuseAdd sends 15603 type 2.
            AlertConfirm(LanguageManager.Instance.GetValueByKey("REFUSE_FRIEND_CONFIRM"), OnRefuseAdd);
        }

        private void OnRefuseAdd()
        {
            FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
            int uid = confirmFriendItem.friendVO.player_id;
            CCMD15603 cmd1 = new CCMD15603();
            cmd1.type = 2;
            cmd1.uid = uid;
            SendDataToServer(15603, cmd1);
        }


        private void OnGiveFriendLove(GameObject button)
        {
            selFriendItem = button.transform.parent.parent.gameObject;
            FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
            int uid = confirmFriendItem.friendVO.player_id;
            // 15605 has no case in OnReceiveServerData, so giving love causes no redraw here.
            CCMD15605 cmd1 = new CCMD15605();
            cmd1.uid = uid;
            SendDataToServer(15605, cmd1);
        }

        private void OnShowUserInfo(GameObject button)
        {
            // Unlike the other row handlers, leaves selFriendItem unchanged.
            FriendItem confirmFriendItem = button.transform.parent.parent.gameObject.GetComponent<FriendItem>(); 
            int uid = confirmFriendItem.friendVO.player_id;
            GameObject window = ShowWindow("UserInfoWindow");
            window.GetComponent<UserInfoWindow>().uid = uid;
        }

        private void OnChallengUserInfo(GameObject button)
        {
            selFriendItem = button.transform.parent.parent.gameObject;
            FriendItem confirmFriendItem = selFriendItem.GetComponent<FriendItem>();
            int uid = confirmFriendItem.friendVO.player_id;
            GameObject window = ShowWindow("UserInfoWindow");
            window.GetComponent<UserInfoWindow>().uid = uid;

        }

        public override void OnClose(GameObject button)
        {
            // Balances the subscription made in Initialize, so a closed window stops getting
            // replies.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);

        }
    }
}
