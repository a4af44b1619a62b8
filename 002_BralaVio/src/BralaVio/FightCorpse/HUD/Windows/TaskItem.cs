/*
 * Fills one row of a task list from a TaskVO: the title with progress, the award slots and styling
 * by state. Awards use the same comma and '|' format as the task detail window. A finished task
 * turns the row's button into an award claim through TaskManager. A task that is neither new nor
 * finished gets its button disabled.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Task;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using System;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskItem : MonoBehaviour
    {
        public UILabel labName;
        public UISprite bg;
        public UISprite icon;
        public GameObject[] award;
        public Transform btnViewInfo;
        /// <summary>
        /// Set only by setData.
        /// </summary>
        [HideInInspector]
        public TaskVO taskVO;
        public void setData(TaskVO vO)
        {
            // The button label is set before the null check, so it is written even when vO is
            // null.
            btnViewInfo.transform.FindChild("labText").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_220");
            taskVO = vO;
            // A null task returns here, leaving the title, awards and styling unchanged.
            if (taskVO == null)
            {
                return;
            }
           
            labName.text = taskVO.title +" [33ffff](" + taskVO.num + "/" + taskVO.total_num + ")[-]";
            foreach (GameObject go in award)
            {
                go.SetActive(false);
            }
            // Same format as the detail window: "goods|id|label" or "goods|id|x|label" for goods,
            // and "spriteName|label" otherwise. There must be no more entries than award slots.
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
                    // GetComponent requires the goods object to already have a UIEventListener;
                    // its name carries the id parsed by OnShowGoodsInfo.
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
                else {
                    tf.FindChild("goods").gameObject.SetActive(false);
                    tf.FindChild("icon").GetComponent<UISprite>().spriteName = type;
                    tf.FindChild("labValue").GetComponent<UILabel>().text = strarr[1];
                }
                i++;
            }

            // A new task only changes the icon; the button keeps its prefab setup.
            if (taskVO.state == TaskState.TASK_NEW)
            {
                icon.spriteName = "redeg01";
            }
            else if (taskVO.state == TaskState.TASK_FINISH)
            {
                bg.spriteName = "challengemb01";
                icon.spriteName = "challengebt03";
                btnViewInfo.FindChild("Background").GetComponent<UISprite>().spriteName = "bt01";
               btnViewInfo.FindChild("labText").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("GET_TASK_AWRAD");
                // Moves the label to a fixed local offset to suit the changed button background.
                btnViewInfo.FindChild("labText").transform.localPosition = new Vector3(0, 2, 0);
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = this.OnGetTaskAward;
            }
            else
            {
                // Any other state gets a listener with no click handler and a disabled UIButton,
                // so the button does nothing.
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = null;
                btnViewInfo.FindChild("Background").GetComponent<UISprite>().spriteName = "bt02";
                icon.spriteName = "challengebt02";
                btnViewInfo.GetComponent<UIButton>().enabled = false; ;
            }
            gameObject.GetComponent<UIButton>().tweenTarget = bg.gameObject;
        }
        /// <summary>
        /// Only sends the award request; this row does not handle the reply.
        /// </summary>
        void OnGetTaskAward(GameObject button)
        {
            TaskManager.Instance.GetTaskAward(taskVO.id);
        }

        public void OnShowGoodsInfo(GameObject button)
        {
            int goodsId = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }
    }

}
