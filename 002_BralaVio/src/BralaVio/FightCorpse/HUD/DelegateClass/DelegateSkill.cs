/*
 * Relays a skill switch from the caller of RunChangeSkill to every registered handler, passing the
 * skill id together with a Vector3.
 */
using UnityEngine;
namespace BralaVio.FightCorpse.HUD.DelegateClass
{


    /// <summary>
    /// 
    /// 该类用于存放切换技能方法
    /// 
    /// </summary>
    public class DelegateSkill
    {
        /// <summary>
        /// Handlers must take an int skill id and a UnityEngine Vector3.
        /// </summary>
        public delegate void DelegateChangeSkill(int skillid, Vector3 vec3);



        /// <summary>
        /// 单例
        /// </summary>
        private static readonly DelegateSkill _instance = new DelegateSkill();

        /// <summary>
        /// 单例
        /// </summary>
        public static DelegateSkill Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// 切换已学技能
        /// </summary>
        private DelegateChangeSkill changeSkill;
        /// <summary>
        /// 添加切换技能操作方法
        /// </summary>
        /// <param name="fun"></param>
        public void AddChangeSkillFun(DelegateChangeSkill fun)
        {
            changeSkill += fun;
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="fun"></param>
        public void RemoveChangeFun(DelegateChangeSkill fun)
        {
            changeSkill -= fun;
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="skillid"></param>
        public void RunChangeSkill(int skillid, Vector3 vec3)
        {
            // With no handler attached the call does nothing, so a switch raised before any
            // listener subscribes is lost.
            if (changeSkill != null)
            {
                changeSkill(skillid, vec3);
            }
        }
    }
}
