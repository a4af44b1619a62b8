/*
 * Shows a selectable friend list. On start it calls FriendManager.GetUserList(0), and when the
 * network layer delivers command 15600 it adds one row for each friend whose flight_time is at
 * least 24 whole hours old. Clicking a row highlights it and reports that friend through
 * OnSelectFriendDelegateEvent. Clicking the same row again clears the selection and reports null.
 * The network subscription made in OnAwake is removed in OnClose.
 */
using UnityEngine;
using BrateLix.Resources;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SelectFriendWindow : BaseWindow
	{
		public GameObject friendList;
		private UIScrollView listView;
		private UITable listContent;
		private GameObject curSelTab;
		private GameObject selFriendItem;
        /// <summary>
        /// Callback that receives the chosen friend, or null when the selection is cleared.
        /// </summary>
        public delegate void SelectFriendDelegateEvent(FriendVO friendVO);

        [HideInInspector]
        public SelectFriendDelegateEvent OnSelectFriendDelegateEvent;

        /// <summary>
        /// player_id to preselect: the row for the friend with this id is selected as soon as it is
        /// added.
        /// </summary>
        [HideInInspector]
        public int curFriendId;

        public override void OnAwake() {
            ((GameObject)transform.FindChild("Anchor/offset/Anchor_TOP/offset/Label").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_91");
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.OnAwake();
        }

        public override void OnStart()
        {
            // The row counter restarts at 0, so row names begin again from item_0.
            fIndex = 0;
            friendList.SetActive(true);
            listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();

            listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();


            // No rows are built here; they are added later, when OnReceiveServerData sees command
            // 15600.
            FriendManager.Instance.GetUserList(0);
            base.OnStart();
            NGUITools.BringForward(gameObject);
            NewStepManager.Instance.CheckNewStep();
        }
        private int fIndex = 0;


        private void AddFriendItem(int type, FriendVO friendVO)
        {
            GameObject obj = ResourcesManager.Instance.InstantiateHUDObject("FriendItem2");
            obj.name = "item_" + (fIndex++);
            // Sex 1 gets one avatar sprite; any other value gets the other one.
            if (friendVO.sex == 1)
            {
                obj.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface01";
            }
            else
            {
                obj.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface02";
            }
            Transform child = obj.transform;

            // labId holds player_id, which OnSelItem parses and uses as the key into
            // FriendManager.Instance.friendList.
            child.FindChild("labId").GetComponent<UILabel>().text = friendVO.player_id.ToString();
            child.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level;
            child.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;

            UIDragScrollView dragSV = obj.AddComponent<UIDragScrollView>();
            dragSV.scrollView = listView;

            NGUITools.SetChildLayer(child, LayerType.LayerGUI);

            child.parent = listContent.transform;
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;

            obj.gameObject.AddComponent<UIEventListener>().onClick = OnSelItem;

            // A row matching curFriendId is selected immediately through the same handler a click
            // uses, which also fires the delegate.
            if (curFriendId == friendVO.player_id)
            {
                OnSelItem(obj);
            }

            listContent.repositionNow = true;
        }

		public void OnSelItem(GameObject button)
		{
            // The previously selected row is reset to the normal background with its check toggle
            // off, even when the same row was clicked again.
            if (selFriendItem != null)
            {
                selFriendItem.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "instance02";
                selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value = false;
            }

            // A different row becomes the selection and is reported. Clicking the selected row
            // again deselects it, so clicking row A twice ends with no selection and a null
            // callback.
            if (selFriendItem != button)
            {
                selFriendItem = button;
                selFriendItem.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "tanchuangmb01";
                selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value = true;
                if (OnSelectFriendDelegateEvent != null)
                {
                    int showIndex = int.Parse(selFriendItem.transform.FindChild("labId").GetComponent<UILabel>().text);
                    OnSelectFriendDelegateEvent.Invoke(FriendManager.Instance.friendList[showIndex]);
                }
            }
            else
            {
                selFriendItem = null;
                if (OnSelectFriendDelegateEvent != null)
                {
                    OnSelectFriendDelegateEvent.Invoke(null);
                }
            }
           
		}

        /// <summary>
        /// Each frame, if the window's layer differs from the GUI layer, the window and all its
        /// children are moved back onto the GUI layer.
        /// </summary>
        void Update()
        {
            if (gameObject.layer != LayerType.LayerGUI)
            {
                NGUITools.SetLayer(gameObject, LayerType.LayerGUI);
                NGUITools.SetChildLayer(transform, LayerType.LayerGUI);
            }
        }

        private void OnShowUserInfo( GameObject button )
        {
            GameObject obj = button.transform.parent.parent.gameObject;
            int id = int.Parse(obj.name);
            GameObject userInfoWindow = ShowWindow("UserInfoWindow");
            userInfoWindow.GetComponent<UserInfoWindow>().uid = id;
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15600:
                    ShowFriendList();
                    break;
            }
        }

        private void ShowFriendList()
        {
            foreach (FriendVO friendVO in FriendManager.Instance.friendList.Values)
            {
                // The cast truncates TotalHours, so 23.9 hours gives 23 and the friend is skipped,
                // while 24.5 gives 24 and the friend is shown.
                int num = (int)System.DateTime.Now.Subtract(friendVO.flight_time).TotalHours;
                if (num > 23)
                {
                    AddFriendItem(0, friendVO);
                }
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }

}
