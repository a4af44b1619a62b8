/*
 * Sends the result of a finished dungeon fight to the server and opens the fight-over panel when
 * the reply comes back. It is a single shared instance. Submit subscribes to NetManager's receive
 * event, works out the score with FightCalculate.FinalScore, joins the ids of the picked-up drops
 * and sends command 15305. The reply handler then shows FightOverPanel with the server data and
 * unsubscribes. The subscription therefore lasts only until a 15305 reply arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.map;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Scene.Flight;


namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本战斗界面
    /// </summary>
    public class FuBenEndTimerWin
    {
        private static readonly FuBenEndTimerWin _instance = new FuBenEndTimerWin();

        public static FuBenEndTimerWin Instance
        {
            get
            {
                return _instance;
            }
        }

        private CalculateVO calcuate;

        /// <summary>
        /// 评级
        /// </summary>
        public void Submit()
        {
            // The handler is attached before the request goes out, so the reply can't arrive
            // before anyone is listening.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            calcuate = FightCalculate.FinalScore();

            List<ItemVO> items = DropManager.Instance.DropList;
            string ids = string.Empty;
            if (items != null)
            {
                foreach (ItemVO item in items)
                {
                    // Only drops of types 6, 7 and 1 are reported; the three cases build the
                    // string the same way. Their ids are joined with "|": ids 5 then 9 give "5|9".
                    // If there are no such drops, or DropList is null, an empty string is sent.
                    switch (item.type)
                    {
                        case 6:
                            if (ids == string.Empty)
                            {
                                ids = item.id.ToString();
                            }
                            else
                            {
                                ids = ids + "|" + item.id.ToString();
                            }
                            break;
                        case 7:
                            if (ids == string.Empty)
                            {
                                ids = item.id.ToString();
                            }
                            else
                            {
                                ids = ids + "|" + item.id.ToString();
                            }
                            break;
                        case 1:
                            if (ids == string.Empty)
                            {
                                ids = item.id.ToString();
                            }
                            else
                            {
                                ids = ids + "|" + item.id.ToString();
                            }
                            break;
                    }
                }
            }

            CCMD15305 data = new CCMD15305();
            // The city, map and area come from the current scene, and the difficulty from
            // SceneManager.CurFubenLevel. All must be set before Submit is called.
            data.cityId = SceneManager.Instance.CurrentSence.CurCityVO.id;
            data.mapId = SceneManager.Instance.CurrentSence.CurMapVO.id;
            data.areaId = SceneManager.Instance.CurrentSence.CurArea.id;
            data.score = calcuate.score;
            data.star = calcuate.star;
            data.goods_str = ids;
            data.level = SceneManager.Instance.CurFubenLevel;
            data.monster_num = SceneManager.Instance.CurrentSence.SkillMonsterNum;
            NetManager.Instance.SendData(15305, data);
        }

        /// <summary>
        /// 监听服务器发来的协议
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Other commands are ignored, so the subscription stays in place until a 15305 reply
            // is seen.
            switch (cmd)
            {
                case 15305:
                    OnSendFligthResultBack((SCMD15305)data);
                    break;
            }
        }

        private void OnSendFligthResultBack(SCMD15305 data)
        {
            GameObject go = SceneManager.Instance.CurrentSence.ShowWindow("FightOverPanel");
            go.GetComponent<FightOverPanel>().SumMethod(data);
            // Unsubscribing here ends the listening started by Submit, so later 15305 messages do
            // not open another panel.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        }
    }

}
