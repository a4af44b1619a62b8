/*
 * Base MonoBehaviour for payment channels. Each virtual method has an empty body except OnExit,
 * which quits the application, and subclasses override only the calls their platform handles.
 */
using UnityEngine;

namespace SDK
{
    public class BasePay : MonoBehaviour
    {
        /// <summary>
        /// Set by IOSPay.Pay and read back in its PayComplete callback.
        /// </summary>
        protected int payId;

        public BasePay()
        {

        }
        public virtual void Init()
        {

        }
        public virtual void CanProcessPayments()
        {

        }
        public virtual void Pay(int id, string identifier)
        {

        }

        public virtual void Pay(string paycode)
        {

        }

        public virtual void Pay(string paycode ,int num)
        {

        }

        public virtual void MoreGame(){

        }

        public virtual void OnExit(){
            Application.Quit();
        }

    }
}
