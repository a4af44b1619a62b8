/*
 * Shows the server list. The last server used appears in its own button with a status label.
 * all_Server_List is registered under the key "all" and drawn as one row per server. Each row is
 * named with its server id; clicking it looks the server up again in the current list, passes it
 * to OnServerSelDelegate and closes the window. Initialize has to run before OnShowData, because
 * it creates the dictionary and the row list.
 */
using BrateLix.Scene;
using BrateLix.Scene.VO;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Scene;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Configs;
using BrateLix.Net;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ServerListWindow : BaseWindow
    {
        public GameObject btnLastLogin;
        public UILabel labLastLogin;
        public UILabel labLastLoginState;

        public List<ServerInfoVo> all_Server_List = new List<ServerInfoVo>();
        public List<ServerInfoVo> recom_Server_List = new List<ServerInfoVo>();
        public ServerInfoVo last_Server = new ServerInfoVo();

        /// <summary>
        /// Server lists keyed by category; ShowItem and GetItemById see only the entries registered
        /// here.
        /// </summary>
        public Dictionary<string, List<ServerInfoVo>> ServerItemData;
        public Transform itemContent;
        public Transform scroll;
        private List<GameObject> curItemList;

        public OnServerSelDelegate OnServerSelDelegate;
        public override void Initialize()
        {
            ServerItemData = new Dictionary<string, List<ServerInfoVo>>();
            curItemList = new List<GameObject>();
            return;
        }

        public override void OnStart()
        {
            base.OnStart();
            OnShowData();
        }

        public void OnShowData()
        {
            if (last_Server != null)
            {
                labLastLogin.text = last_Server.name;
                // isnew 1 takes precedence over state. State 2 gets the red-tagged text, and state
                // 1 or any other value gets the same green-tagged text.
                if (last_Server.isnew == 1)
                {
                    labLastLoginState.text = "[2dab09]新区[-]";
                }
                else if (last_Server.state == 1)
                {
                    labLastLoginState.text = "[2dab09]畅通[-]";
                }
                else if (last_Server.state == 2)
                {
                    labLastLoginState.text = "[b13109]爆满[-]";
                }
                else
                {
                    labLastLoginState.text = "[2dab09]畅通[-]";
                }
                // Clicking the last-server button only closes the window; OnServerSelDelegate is
                // not called for it.
                btnLastLogin.AddComponent<UIEventListener>().onClick = OnClose;
            }
			ServerItemData.Add("all", all_Server_List);
            ShowItem("all");
        }
		private string curType;
        private void ShowItem(string type)
        {
            curType = type;
            // Rows from the previous call are destroyed first, so switching type does not stack
            // rows.
            for (int i = 0; i < curItemList.Count; i++)
            {
                GameObject.Destroy(curItemList[i]);
            }
            curItemList.Clear();

            // An unknown type leaves the list empty.
            if (!ServerItemData.ContainsKey(type))
            {
                return;
            }
            List<ServerInfoVo> changJuanItemData = ServerItemData[type];
            int num = 0;
			for (int i = 0; i < changJuanItemData.Count; i++)
			{
				GameObject serverItem = InstantiateHUDObject("ServerItem");
				// The row's name holds the server id as text, and OnItemSel parses it back to find
				// the server.
				serverItem.name = changJuanItemData[i].id.ToString();
				serverItem.transform.parent = itemContent.transform;
				num = 0;
				// Every row gets local position (0,0,0) and unit scale.
				serverItem.transform.localPosition = new Vector3(num, 0f, 0f);
				serverItem.transform.localScale = new Vector3(1f, 1f, 1f);
				GameObject name = serverItem.transform.FindChild("Name").gameObject;
				name.GetComponent<UILabel>().text = changJuanItemData[i].name;
                UILabel labState = serverItem.transform.FindChild("labState").GetComponent<UILabel>();
                if (changJuanItemData[i].isnew == 1)
                {
                    labState.text = "[2dab09]新区[-]";
                }
                else if (changJuanItemData[i].state == 1)
                {
                    labState.text = "[2dab09]畅通[-]";
                }
                else if (changJuanItemData[i].state == 2)
                {
                    labState.text = "[b13109]爆满[-]";
                }
                else
                {
                    labState.text = "[2dab09]畅通[-]";
                }
				// Server names are drawn in the fixed colour (34, 45, 56)/255.
				name.GetComponent<UILabel>().color = new Color(34f / 255f, 45f / 255f, 56f / 255f) ;
				curItemList.Add(serverItem);
				serverItem.AddComponent<UIEventListener>().onClick = OnItemSel;
			}
		}

        /// <summary>
        /// Returns the first server in the type's list with the given id, or null for an unknown
        /// type or id.
        /// </summary>
        private ServerInfoVo GetItemById(int id, string type)
        {
            if (!ServerItemData.ContainsKey(type))
            {
                return null;
            }
            List<ServerInfoVo> vo = ServerItemData[type];

            for(int i = 0; i < vo.Count; ++i)
            {
                if (vo[i].id == id)
                {
                    return vo[i];
                }
            }
            return null;
        }

		private void OnItemSel( GameObject item )
        {
           

            // The lookup uses curType, the list last drawn by ShowItem. An id not found there is
            // ignored, and the window stays open.
            ServerInfoVo vo = GetItemById(int.Parse(item.name), curType);
            if (vo == null )
            {
                return;
            }
			// The delegate runs before the window closes, so it receives the server while the
			// window still exists.
			if (OnServerSelDelegate != null)
            {
				OnServerSelDelegate(vo);
			}
			this.OnClose(item);
		}

        public override void OnClose(GameObject button)
        {
            base.OnClose(button);
        }
    }
}
