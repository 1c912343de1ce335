// Stand-in for the iOS native payment bridge (object_c.ObjectCCallback). There is no App Store
// here, so nothing is ever paid: the list of unfinished orders stays empty unless a test's own call
// adds one.
using System.Collections.Generic;
using UnityEngine;

namespace object_c
{
    public static class ObjectCCallback
    {
        public static readonly List<string> lostOrders = new List<string>();

        public static void IOSPay_GetLostOrder()
        {
            foreach (string order in lostOrders)
                Debug.Log("IOSPay lost order " + order);
        }

        public static void IOSPay_DelOrderNum(string order)
        {
            lostOrders.Remove(order);
        }
    }
}
