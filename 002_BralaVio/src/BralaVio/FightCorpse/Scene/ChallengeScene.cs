/*
 * Runs a challenge-mode scene, with no victory check. InitInfo asks the server (30009) for the
 * drop lists, stores them in SceneManager, and only then runs the base initialisation. When the
 * local player dies, it scores the fight and sends 59003 with the wave, the max kill and the skill
 * monster count. The reply stores the score and sends the ids of dropped type-1 items (30010). The
 * 30010 reply opens the result window. CheckStep spawns waves and moves between areas, counting
 * areas in CurWave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;

namespace BralaVio.FightCorpse.Scene
{
    public class ChallengeScene : NGameSence
    {
        CalculateVO calcuate;
        /// <summary>
        /// Set to 3 when the local player dies, then passed to ChallengeResultWindow.ShowData as
        /// its delay.
        /// </summary>
        public int delayShowTime;
        /// <summary>
        /// Starts at 1 and goes up each time CheckStep moves to a new area. It goes into the
        /// submitted key and the result window.
        /// </summary>
        int CurWave = 1;
        /// <summary>
        /// Filled from the 59003 reply and kept until the 30010 reply, so ShowFightResult can
        /// display it.
        /// </summary>
        int fight_score;

        public ChallengeScene()
        {

        }

        public override void OnSceneLoaded()
        {
            // Set before the base call runs. The two fields below are set after it, so they
            // replace anything base.OnSceneLoaded assigned.
            BrateLix.Scene.SceneManager.Instance.CurFubenLevel = 1;
            base.OnSceneLoaded();
            ChallengeManager.Instance.isBack = true;
            _sceneType = 3;
            isCleanGold = false;
        }

        public override void InitInfo()
        {
            // base.InitInfo is not called here. OnReceiveChallengeDrop calls it once the drop
            // lists have been stored.
            SendDataToServer((ushort)30009);

        }

        //角色死亡
        public override void OnPlayerDeath(int id)
        {
            // Only the local role's death submits a result; other players' deaths are ignored.
            if (id == RoleManager.Instance.roleBaseInfo.id)
            {
                delayShowTime = 3;
                SubmitFilghtResult();

            }
        }

        //提交战斗结果
        public void SubmitFilghtResult()
        {
            // FightOver receives the hp ratio and the map's star thresholds; FinalScore then
            // supplies the maxKill used in the key.
            FightCalculate.FightOver(_player.DataVo.hp / _player.DataVo.maxHp, _curMapVO.star2, _curMapVO.star3);
            CalculateVO vo = FightCalculate.FinalScore();

            CCMD59003 data = new CCMD59003();


            // For example, wave 2, maxKill 15 and 7 skill monsters give "2|15|7" before it passes
            // through BaseModle.Encrypt.
            string key = CurWave + "|" + vo.maxKill + "|" + _skill_monster_num;
            key = BaseModle.Encrypt(key);

            data.result = key;
            SendDataToServer((ushort)59003, data);
        }

        public override void OnReceiveServerData(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            // The base class handles every command first; this switch only adds the
            // challenge-specific replies.
            base.OnReceiveServerData(cmd, data);

            switch (cmd)
            {
                case 59003:
                    OnServerCallBack((SCMD59001)data);
                    break;
                case 30009:
                    OnReceiveChallengeDrop((SCMD30009)data);
                    break;
                case 30010:
                    ShowFightResult((SCMD30010)data);
                    break;
            }
        }
        //获取到副本掉落
        public void OnReceiveChallengeDrop(SCMD30009 data)
        {
            // Each monster death consumes the first entry of these lists in MonsterCharacter.drop,
            // so they must be filled before base.InitInfo starts the fight.
            BrateLix.Scene.SceneManager.Instance.dropList = data.dropList;
            BrateLix.Scene.SceneManager.Instance.tdropList = data.tdropList;
            BrateLix.Scene.SceneManager.Instance.overDropList = data.overDropList;
            base.InitInfo();
        }
        //挑战模式反回
        private void OnServerCallBack(SCMD59001 data)
        {
            ChallengeManager.Instance.UpdateChallengeInfo(data);
            fight_score = data.score;
            // Only items of type 1 are reported, joined with "|". For example, ids 5 and 9 give
            // "5|9". A null list or no type-1 items sends an empty string.
            List<ItemVO> ItemList = DropManager.Instance.DropList;
            string dropStr = string.Empty;
            if (ItemList != null)
            {
                foreach (ItemVO item in ItemList)
                {
                    switch (item.type)
                    {
                        case 1:
                            if (dropStr == string.Empty)
                            {
                                dropStr = item.id.ToString();
                            }
                            else
                            {
                                dropStr = dropStr + "|" + item.id.ToString();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            CCMD30010 dropitem = new CCMD30010();
            dropitem.goods_str = dropStr;
            // Sent every time, even with an empty goods string, so the 30010 reply and the result
            // window always follow.
            SendDataToServer((ushort)30010, dropitem);
        }
        //奖励物品返回
        public void ShowFightResult(SCMD30010 data)
        {
            // The window combines the wave and score kept locally with the gold from this reply.
            ChallengeResultWindow win = this.ShowWindow("ChallengeResultWindow").GetComponent<ChallengeResultWindow>();
            win.ShowData(CurWave, fight_score, data.gold, delayShowTime);
        }

        /// <summary>
        /// 挑战模式不需要游戏胜利判定
        /// </summary>
        public override void CheckStep()
        {            
            // While the area still has waves left, the next wave spawns as soon as the live
            // monster count falls to leastMonster. For example, with leastMonster 2, the wave
            // spawns when two monsters remain.
            if (_curMonsterTimes <= _curArea.totalTimes)
            {
                //wave waitting
                if (_monsterDic.Count <= _curAreaMonsterVO.leastMonster)
                {
                    GetNextWaveMonster();
                }
            }
            else if (_curMonsterTimes > _curArea.totalTimes && _monsterDic.Count == 0 && _curAreaCount < _curMapVO.areas.Count)
            {
                OnGotoNextArea();
                CurWave++;
                
            }
        }
    }
}
