/*
 * Launcher that fires about number JTLzd bullets, spread evenly over time seconds, from its
 * position along its facing. OnStart derives the shot interval, starts Shut at once and repeating,
 * and starts FindTarget with a period of one tenth of time. Each shot takes an object from
 * ItemPool and passes it the attacker, skill and range. When the accumulated intervals reach time,
 * Dispose cancels both repeats and destroys the launcher.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene.Skill;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.Scene.Action
{
	/// <summary>
	/// 绑定在"JTL_MC"上的组件，行为类
	/// </summary>
	public class JTL : BaseActItem
	{
		private GameObject callObj;
		private BaseActItem actItem;
		private float total = 0;
        private float findTime = 0;
		private float repeat = 0.1f;//循环时间间距

		/// <summary>
		/// 构造
		/// </summary>
		public JTL()
		{
		}

		/// <summary>
		/// 重载基类的OnStart方法
		/// </summary>
		protected override void OnStart()
		{
			// For example, time 2 and number 10 give one shot every 0.2 s, and a target search
			// every 0.2 s as well.
			repeat = time / number;
            findTime = time * 0.1f;
			base.OnStart();
			base.InvokeRepeating("Shut", 0, repeat);
            base.InvokeRepeating("FindTarget", findTime, findTime);
		}

        /// <summary>
        /// 重载基类的Dispose方法
        /// </summary>
		protected override void Dispose()
		{
			// Both repeating calls are cancelled before the object is destroyed.
			base.CancelInvoke("Shut");
            base.CancelInvoke("FindTarget");
			base.Dispose();
		}

        /// <summary>
        /// 循环调用的函数，重要
        /// </summary>
		private void Shut()
		{
			// total grows by one interval per call. The call that reaches time still fires its
			// shot after Dispose, because Destroy is deferred.
			total += repeat;
			if (total >= time)
			{
				Dispose();
			}
            // The pooled object gets a new position, facing and data. Assigning skillVO also sets
            // its speed from flyspeed.
            callObj = ItemPool.Instance.Search("JTLzd");
			
            callObj.transform.position = base.transform.position;
			callObj.transform.LookAt(base.transform.forward + base.transform.position);
			actItem = callObj.GetComponent<BaseActItem>();
			actItem.attacker = attacker;
			actItem.skillVO = _skillVO;
			actItem.range = range;
		}

        private void FindTarget()
        {
            // Target search is handed to DelegateWeapon every findTime seconds.
            DelegateWeapon.Instance.RunFindTarget();
        }
	}
}
