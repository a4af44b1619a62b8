/*
 * Payment channel with no overrides, so every call uses BasePay's behavior.
 */
using UnityEngine;
using SDK;
using SDK.Android;


namespace SDK.Android
{
    public class EgamePay : BasePay
    {
       
        public EgamePay()       
	    {
	 
	    }
 

    }
}
