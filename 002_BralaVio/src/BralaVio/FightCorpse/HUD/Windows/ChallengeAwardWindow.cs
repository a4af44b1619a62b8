/*
 * Shows the reward table for one of two rankings, chosen by type. Type 0 lists ChallengeManager's
 * challenge rank awards; any other value lists ArenaManager's arena rank awards. OnAwake fills the
 * static labels from localized keys and finds the scroll view and table inside rankAwardList, so
 * those child paths must exist. Each award row is built from the ChallengeRankAwardItem prefab.
 * Row i also shows the nickname of entry i in the matching rank list, or the fixed text "无" when
 * that list is shorter.
 */
using Welrinex.GameBase.SDK;
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Resources;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Arena;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.Common;
    
namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 演武排名信息
    /// </summary>
    public class ChallengeAwardWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public UIScrollView listView;

        public UITable listContent;

        public UISprite chatContentBG;

        public GameObject rankAwardList;

        /// <summary>
        /// Must be set before OnStart runs, because that is when the list is built. Only 0 selects
        /// the challenge list.
        /// </summary>
        public int type;//0演武 2竞技

        public override void OnAwake()
        {           
            // The tab labels are looked up by fixed child paths. A missing path makes FindChild
            // return null and the GetComponent call fail.
            transform.FindChild("Anchor_Content/tabs/btnRankAward/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_154");
            transform.FindChild("Anchor_Content/tabs/btnRankAward/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_155");
            transform.FindChild("Anchor_Content/tabs/btnMyTask/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_156");
            transform.FindChild("Anchor_Content/tabs/btnMyTask/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_157");
            transform.FindChild("btnClose/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_158");
            transform.FindChild("rankAwardList/title/Label1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_159");
            transform.FindChild("rankAwardList/title/Label2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_160");
            transform.FindChild("rankAwardList/title/Label3").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_161");
            // These lookups replace whatever was assigned to listView and listContent in the
            // inspector.
            listView = rankAwardList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = rankAwardList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
         
            base.OnAwake();
           
        }

        public override void OnStart()
        {           
            base.OnStart();
            // Both lists are built once, on start; nothing clears or rebuilds them later.
            if (type == 0)
            {
                ShowChallengeRankAward();
            }
            else {
                ShowArenaRankAward();
            }
        }

        /// <summary>
        /// 显示演武奖励
        /// </summary>
        private void ShowChallengeRankAward()
        {
            // i is a 1-based row counter, so award row i pairs with rank entry i - 1.
            int i = 1;
            foreach (ChallengeRankAwardVO vo in ChallengeManager.Instance.challengeRankAwardList)
            {               
                GameObject itemGO = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject("ChallengeRankAwardItem");               
                Transform itemTrans = itemGO.transform;
                itemTrans.FindChild("labRank").GetComponent<UILabel>().text = vo.rank;//显示排名
                // Challenge awards always use the cash sprite; the arena list below uses gold.
                itemTrans.FindChild("spAwardIcon").GetComponent<UISprite>().spriteName = "cash";//显示 奖励物品 图标
                itemTrans.FindChild("labAwardNum").GetComponent<UILabel>().text = vo.award;//显示 奖励物品的数量
                // Example: with 5 award rows and 3 ranked players, rows 1 to 3 show nicknames and
                // rows 4 and 5 show the placeholder.
                if (ChallengeManager.Instance.challengeRankList.Count>=i) {
                    ChallengeRankVO ChallengeRankVO = ChallengeManager.Instance.challengeRankList[i-1];
                    itemTrans.FindChild("labRecod").GetComponent<UILabel>().text = ChallengeRankVO.nickname;//显示 最高战绩
                }else{
                    itemTrans.FindChild("labRecod").GetComponent<UILabel>().text = "无";                
                }
                // The drag forwarder lets the list scroll when the player drags on a row.
                itemGO.AddComponent<UIDragScrollView>().scrollView = listView;
            
                // The row is parented under the table, then its position and scale are reset so it
                // adopts the table's space.
                itemTrans.parent = listContent.transform;
                itemTrans.localPosition = Vector3.zero;
                itemTrans.localScale = Vector3.one;
                // Flagging a reposition after each row makes the table rearrange its children,
                // including the new one.
                listContent.repositionNow = true;
                i++;
            }
        }

        //竞技奖励列表
        private void ShowArenaRankAward()
        {
            int i = 1;
            foreach (ArenaRankAwardVO vo in ArenaManager.Instance.arenaRankAwardList)
            {
                // The arena list reuses the same row prefab and child names as the challenge list.
                GameObject itemGO = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject("ChallengeRankAwardItem");
                Transform itemTrans = itemGO.transform;
                itemTrans.FindChild("labRank").GetComponent<UILabel>().text = vo.rank;//显示排名
                itemTrans.FindChild("spAwardIcon").GetComponent<UISprite>().spriteName = "gold";//显示 奖励物品 图标
                itemTrans.FindChild("labAwardNum").GetComponent<UILabel>().text = vo.award;//显示 奖励物品的数量
                // Same pairing as the challenge list, but against arenaRankList, whose entries are
                // FriendVO.
                if (ArenaManager.Instance.arenaRankList.Count >= i) 
                {
                    FriendVO arenaRankVO = ArenaManager.Instance.arenaRankList[i - 1];
                    itemTrans.FindChild("labRecod").GetComponent<UILabel>().text = arenaRankVO.nickname;//显示 最高战绩
                }
                else
                {
                    itemTrans.FindChild("labRecod").GetComponent<UILabel>().text = "无";
                }
                itemGO.AddComponent<UIDragScrollView>().scrollView = listView;

                itemTrans.parent = listContent.transform;
                itemTrans.localPosition = Vector3.zero;
                itemTrans.localScale = Vector3.one;
                listContent.repositionNow = true;
                i++;
            }
        }
     
    }
}
