/*
 * Singleton that forwards payment calls to a single SDK.BasePay component. Add must run first to
 * attach or reuse an SCodePay on the given GameObject; Init then initializes it once and calls
 * CanProcessPayments. Until both steps have happened, MoreGame, OnExit and each Pay overload
 * return without doing anything.
 */
using ProtoBuf;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using SDK.Android;
using BralaVio.FightCorpse.VO.LiBao;

namespace BralaVio.FightCorpse.Pay
{
    /// <summary>
    /// 支付管理
    /// </summary>
    public class PayManager
    {
        /// <summary>
        /// Set by Add. While it is null, every public method returns at once.
        /// </summary>
        SDK.BasePay _pay;
        
        bool _inited = false;

        private static readonly PayManager _instance = new PayManager();

        public static PayManager Instance { get { return _instance; } }

        /// <summary>
        /// Reuses an SCodePay already on obj, or adds one, so calling Add twice on the same object
        /// does not stack components.
        /// </summary>
        public void Add(GameObject obj)
        {
            this._pay = obj.GetComponent<SCodePay>();
            if (_pay == null) _pay = obj.AddComponent<SCodePay>();
        }

        public void Init()
        {
            if (this._pay == null) return;
            // _inited makes later Init calls no-ops, even if Add has since attached a component
            // from another object.
            if (!this._inited)
            {
                this._pay.Init();
                this._pay.CanProcessPayments();
                this._inited = true;
            }
        }

        public void MoreGame()
        {
            if (this._pay == null) return;
            if (!this._inited) return;
            this._pay.MoreGame();
        }
        public void OnExit()
        {
            if (this._pay == null) return;
            if (!this._inited) return;
            this._pay.OnExit();
        }
        public void Pay(int id, string identifier)
        {
            if (this._pay == null) return;
            if (!this._inited) return;
            this._pay.Pay(id, identifier);
        }
        public void Pay(string unicode)
        {
            if (this._pay == null) return;
            if (!this._inited) return;
            this._pay.Pay(unicode);
        }
        public void Pay(string paycode, int num)
        {
            if (this._pay == null) return;
            if (!this._inited) return;
            this._pay.Pay(paycode, num);
        }

        /// <summary>
        /// True when Application.internetReachability reports NotReachable, that is, when there is
        /// no network.
        /// </summary>
        private bool connection
        {
            get
            {
                return Application.internetReachability == NetworkReachability.NotReachable;
            }
        }
    }
}
