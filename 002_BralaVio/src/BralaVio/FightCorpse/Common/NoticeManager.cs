/*
 * Computes red-dot flags for the HUD by scanning other managers' live data. It checks bag and
 * equipped goods for weapon holes that a bag part can fill, and it checks the player's tasks,
 * mail, pending friend applications and a dungeon's star awards. Each Check method first clears
 * its own public flags, sets one flag per category while scanning, and returns their OR, so a
 * caller should read the flags only after the matching check has run. The flags live on the shared
 * singleton, so the last check decides what every reader sees. GetAllNotice stands apart: it sends
 * a read-all request to the server carrying the latest chat message id.
 */
using System.Collections.Generic;
using BrateLix.Scene;
using BrateLix.Scene.Task;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO.Goods;
using BrateLix.Scene.Mail;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Map;
using BrateLix.Scene.Chat;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 
    /// 2012-05-17
    /// 
    /// 逻辑(善后)消息管理
    /// </summary>
    public class NoticeManager:BaseManager
    {

        #region 任务

        /// <summary>
        /// 单例 instance NoticeManager
        /// </summary>
        private static readonly NoticeManager _instance = new NoticeManager();

        /// <summary>
        /// 单例  instance NoticeManager
        /// </summary>
        public static NoticeManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// 武器是否有镶嵌配件
        /// </summary>
        /// <returns></returns>
        public bool CheckWeaponPart()
        {
            // Returns true as soon as any equipped weapon has an empty hole among its first
            // hole_num slots and CheckParts finds a bag part that fits it. A weapon with no empty
            // hole is never passed to CheckParts.
            foreach (GoodsInfo gvo in GoodsListManage.Instance.CurEquipGoodsList.Values)
            {
                EquipVO evo = EquipManager.Instance.GetEquipById(gvo.id);

                if (evo.isWeapon())
                {
                    //如果孔数存在
                    for (int i = 0; i < evo.hole_num; i++)
                    {
                        // CheckParts looks only at the weapon, not at hole i, so every empty hole
                        // of one weapon gets the same answer.
                        if (evo.holes[i] == null && CheckParts(evo))
                        {
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 检查背包是否有能够镶嵌的配件
        /// </summary>
        /// <returns></returns>
        bool CheckParts(EquipVO weaponVo)
        {
            //背包道具
            Dictionary<int, GoodsInfo> bagList = GoodsListManage.Instance.BackPackGoodsList;
            // Collects bag goods of type 3 whose subtype is not already mounted in any hole and
            // whose goods_id appears in the weapon's basic.parts list; the result is whether any
            // were found. Example: a hole holding subtype 5 rules out every bag part of subtype 5,
            // even when its goods_id is listed.
            List<GoodsInfo> Goods = new List<GoodsInfo>();

            //遍历背包道具
            foreach (GoodsInfo ginfo in bagList.Values)
            {
                //如果是配件
                if (ginfo.type == 3)
                {
                    bool isNotExist = false;

                    //看道具孔中是不是已经存在
                    for (int i = 0; i < weaponVo.holes.Length; i++)
                    {
                        // The whole holes array is scanned here, not just the first hole_num
                        // slots, and null slots are passed over.
                        GoodsInfo part = weaponVo.holes[i];

                        //如果快上的配件和背包中的配件的子类型相等
                        if (part != null && part.subtype == ginfo.subtype)
                        {
                            // Set when this subtype is already mounted, which makes the bag part
                            // be skipped below.
                            isNotExist = true;
                            break;
                        }
                    }

                    //如果武器相匹配型并不存在于孔中
                    if (!isNotExist)
                    {
                        foreach (PartVO pvo in weaponVo.basic.parts)
                        {
                            if (pvo.goods_id == ginfo.goods_id)
                            {

                                Goods.Add(ginfo);
                                break;
                            }
                        }
                    }
                }
            }

            return Goods.Count > 0;
        }

        /// <summary>
        /// 检查任务是否飘字
        /// true显示飘字
        /// false 不显示飘字
        /// </summary>
        /// <returns></returns>
        public bool CheckTaskNotice()
        {
            // All three flags are reset first, so a category whose last qualifying task has
            // changed state loses its dot on the next call.
            TASK_NOTICE1 = TASK_NOTICE2 = TASK_NOTICE3 = false;
            foreach (TaskVO vo in TaskManager.Instance.playerTaskDic.Values)
            {
                // Only new or finished tasks count, and only the daily, challenge and achievement
                // types set a flag.
                if (vo.state == TaskState.TASK_NEW || vo.state == TaskState.TASK_FINISH)
                {
                    if (vo.type == TaskType.DIALY)
                    {
                        TASK_NOTICE1 = true;
                    }
                    else if (vo.type == TaskType.CHALLENGE)
                    {
                        TASK_NOTICE2 = true;
                    }
                    else if (vo.type == TaskType.ACHIEVEMENT)
                    {
                        TASK_NOTICE3 = true;
                    }
                }
            }
            return TASK_NOTICE1 || TASK_NOTICE2 || TASK_NOTICE3;
        }

        /// <summary>
        /// 检查邮件飘字
        /// </summary>
        /// <returns></returns>
        public bool CheckMailNotice()
        {
            // Mail whose state is 2 is ignored. Among the rest, type 2 sets MAIL_NOTICE1 and type
            // 1 sets MAIL_NOTICE2; other types set nothing.
            MAIL_NOTICE1 = MAIL_NOTICE2 = false;

            foreach (MailVO vo in MailManager.Instance.mailList.Values)
            {
                if (vo.state != 2)
                {
                    if (vo.type == 2)
                    {
                        MAIL_NOTICE1 = true;
                    }
                    else if (vo.type == 1)
                    {
                        MAIL_NOTICE2 = true;
                    }
                }
            }
            return MAIL_NOTICE1 || MAIL_NOTICE2;
        }

        /// <summary>
        /// 检查好友飘字
        /// </summary>
        /// <returns></returns>
        public bool ChecFriendNotice()
        {
            FRIEND_NOTICE1 = false;

            // Any application with state 0 sets the flag; the loop does not stop at the first one.
            foreach (FriendVO vo in FriendManager.Instance.applyList.Values)
            {
                if (vo.state == 0)
                {
                    FRIEND_NOTICE1 = true;
                }
            }
            return FRIEND_NOTICE1;
        }

        /// <summary>
        /// 消息：副本飘字
        /// </summary>
        /// <param name="cityVO">副本信息</param>
        public bool ChecFubenNotice(CityVO cityVO)
        {
            FUBEN_AWARD_NOTICE1 = false;
            // An award lights the dot when its status is not 2 and the city's current stars reach
            // its star requirement. Example: curStar 3 with awards needing 2 and 4 stars, both
            // with status 0, returns true through the 2-star award, and the loop stops at that
            // first hit.
            List<FuBenAwardVO> list = MapManager.Instance.GetFuBenAwardList(cityVO.id);
            foreach (FuBenAwardVO aVO in list)
            {
                if (aVO.status != 2 && cityVO.curStar >= aVO.star)
                {
                    FUBEN_AWARD_NOTICE1 = true;
                    break;
                }
            }
            return FUBEN_AWARD_NOTICE1;
        }


        /// <summary>
        ///	全部已读
        /// </summary>
        public void GetAllNotice()
        {
            // Sends command 15500 with type 1 and the id of the last chat message held by
            // ChatManager; no local flag changes here.
            CCMD15500 cmd = new CCMD15500();
            cmd.type = 1;
            cmd.id = ChatManager.Instance.lastMessageId;
            this.SendDataToServer(15500, cmd);
        }



        /// <summary>
        /// 日常任务
        /// </summary>
        public bool TASK_NOTICE1;
        /// <summary>
        /// 挑战任务
        /// </summary>
        public bool TASK_NOTICE2;
        /// <summary>
        /// 成就任务
        /// </summary>
        public bool TASK_NOTICE3;

        /// <summary>
        /// Set by CheckMailNotice for unread mail of type 2; MAIL_NOTICE2 is the same for type 1.
        /// </summary>
        public bool MAIL_NOTICE1;
        public bool MAIL_NOTICE2;

        /// <summary>
        /// 好友
        /// </summary>
        public bool FRIEND_NOTICE1;

        /// <summary>
        /// Reflects only the city last passed to ChecFubenNotice, not any particular dungeon.
        /// </summary>
        public bool FUBEN_AWARD_NOTICE1;



        #endregion
    }
}
