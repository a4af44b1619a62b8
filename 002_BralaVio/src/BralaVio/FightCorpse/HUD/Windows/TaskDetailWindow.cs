/*
 * Shows one task's details: the title with progress, the description and one slot per award. If
 * the task is finished, the OK button asks TaskManager for the award, and server commands 15608 or
 * 15609 then update the task state and close the window; otherwise OK simply closes it. The award
 * string is split into entries that either show a goods icon with a tip on click or a sprite named
 * by the entry type.
 */
using System;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskDetailWindow : BaseWindow
    {
        public UILabel labTitle;
        public UILabel labDesc;
        public GameObject[] award;
        /// <summary>
        /// Must be assigned before OnStart; if it is null, no text, button handler or award is set
        /// up.
        /// </summary>
        public TaskVO taskVO;
        public override void OnAwake()
        {
            transform.FindChild("btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_171");
            base.OnAwake();
        }
        public override void OnStart()
        {
            base.OnStart();
            if (taskVO != null)
            {
                // With num 2 and total_num 5 the title ends in "(2/5)", wrapped in NGUI color
                // markup.
                labTitle.text = taskVO.title + " [33ffff](" + taskVO.num + "/" + taskVO.total_num + ")[-]";
                labDesc.text = taskVO.desc;
                if (taskVO.state == TaskState.TASK_FINISH)
                {
                    // Subscribes only for finished tasks; OnClose also unsubscribes in other
                    // states, which is harmless for a C# event.
                    NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
                    transform.FindChild("btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("GET_TASK_AWRAD");
                    transform.FindChild("btnOK").gameObject.AddComponent<UIEventListener>().onClick = this.OnGetTaskAward;
                }
                else
                {
                    transform.FindChild("btnOK").gameObject.AddComponent<UIEventListener>().onClick = this.OnClose;
                }


                // All award slots are hidden first, then one is shown per award entry.
                foreach (GameObject go in award)
                {
                    go.SetActive(false);
                }

                // Entries are comma-separated and their fields are split by '|'. "goods|1001|5"
                // shows goods 1001 with label "5", and a fourth field replaces the label when
                // present. Any other type, such as "X|200", uses the type as the sprite name and
                // the second field as the label. There must be no more entries than award slots.
                string[] awardArr = taskVO.award.Split(',');
                string[] strarr = null;
                string type;
                int i = 0;
                Transform tf;
                foreach (string aw in awardArr)
                {
                    tf = award[i].transform;
                    tf.gameObject.SetActive(true);
                    strarr = aw.Split('|');
                    type = strarr[0];
                    if (type == "goods")
                    {
                        int id = int.Parse(strarr[1]);
                        tf.FindChild("icon").gameObject.SetActive(false);
                        GameObject goods = tf.FindChild("goods").gameObject;
                        goods.SetActive(true);
                        goods.name = id.ToString();
                        // Uses GetComponent, so the goods object must already carry a
                        // UIEventListener; its name holds the id for OnShowGoodsInfo.
                        goods.GetComponent<UIEventListener>().onClick = this.OnShowGoodsInfo;

                        GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(id);
                        GameObject icon = goods.transform.FindChild("icon").gameObject;
                        icon.GetComponent<UITexture>().mainTexture = goodsBasic.goodsIcon();
                        goods.AddComponent<UIButton>().tweenTarget = icon;

                        if (strarr.Length > 3)
                        {
                            tf.FindChild("labValue").GetComponent<UILabel>().text = strarr[3];
                        }
                        else
                        {
                            tf.FindChild("labValue").GetComponent<UILabel>().text = strarr[2];
                        }
                    }
                    else
                    {
                        tf.FindChild("goods").gameObject.SetActive(false);
                        tf.FindChild("icon").GetComponent<UISprite>().spriteName = type;
                        tf.FindChild("labValue").GetComponent<UILabel>().text = strarr[1];
                    }
                    i++;
                }
            }
        }

        public void OnShowGoodsInfo(GameObject button)
        {
            int goodsId =int.Parse( button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }

        /// <summary>
        /// 15608 marks the task as awarded and 15609 as read; both close the window, and the
        /// command data is not read.
        /// </summary>
        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15608:
                    taskVO.state = TaskState.TASK_AWARD;
                    Close();
                    break;
                case 15609:
                    taskVO.state = TaskState.TASK_READ;
                    Close();
                    break;
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

        void OnReadTask(GameObject button)
        {
            Close();
        }
        /// <summary>
        /// Only sends the request; OnReceiveServerData handles the reply.
        /// </summary>
        void OnGetTaskAward(GameObject button)
        {
            TaskManager.Instance.GetTaskAward(taskVO.id);
        }
    }
}
