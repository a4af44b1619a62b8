/*
 * Empty payment channel; all of its members come unchanged from BasePay.
 */
using UnityEngine;
using SDK;
using SDK.Android;



namespace SDK.Android
{
    public class UniPay : BasePay
    {
        
        
        public UniPay()       
 	    {
        
        
        }

    }
}
