/*
 * Payment channel subclass with no overrides, inheriting all of BasePay's behavior.
 */
using UnityEngine;
using SDK;
using SDK.Android;


namespace SDK.Android
{
    public class MIGUPay : BasePay
    {
       
        public MIGUPay()       
	    {
	 
	    }
 

    }
}
