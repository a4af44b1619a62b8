using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.State
{
    public class FriendAIController : BaseAIController
    {
        private float fdistance;

        public override void DoAI()
        {
            if (this.followTarget.tr == null)
                this.GetFollowTarget();

            if (this.followTarget.tr == null)
            {
#if UNITY_EDITOR
                Debug.Log("需要跟随的target获取失败");
#endif
                return;
            }

            fdistance = Vector3.Distance(base.transform.position, this.followTarget.tr.position);
            //保持离玩家一定距离
            if (fdistance >= FriendManager.followDistance)
            {
                owner.DoMove(followTarget.tr.position);
                this.nextAITime = Time.time;
            }
            else
            {
                base.DoAI();
                if (monsterList.Count > 0)
                    this.FindTarget();
            }
        }


        private void GetFollowTarget()
        {
            followTarget = SceneManager.Instance.CurrentSence.Player;
        }

        public override void FindTarget()
        {
            float dis = float.PositiveInfinity;
            float temp = float.PositiveInfinity;
            this.curTarget = null;

            foreach (Character target in monsterList)
            {
                if (target != null && target.transform != null && target.IsDeath == false)
                {
                    temp = Vector3.Distance(target.transform.position, base.transform.position);
                    if (traceDistance < temp)
                        continue;
                    
                    if (temp < dis)
                    {
                        dis = temp;
                        curTarget = target;
                        isActive = true;

                    }
                }
            }
        }
    }
}
