// Stand-in of the in-app billing plugin: answers every purchase unpaid unless a test itself calls PayForTests(true).
using UnityEngine;

namespace Billing
{
    public static class BillingPlugin
    {
        static string listener;
        static bool pays;

        public static void PayForTests(bool pay) { pays = pay; }

        public static void Init(string listenerObjectName)
        {
            listener = listenerObjectName;
            Answer("IABInitialized", "");
        }

        public static void Purchase(string productId)
        {
            if (pays) Answer("IABPurchased", productId);
            else Answer("IABFailedToPurchase", "Payment not made: " + productId);
        }

        public static void Consume(string productId)
        {
            Answer("IABConsumed", productId);
        }

        static void Answer(string method, string message)
        {
            Debug.Log("Billing: " + method + " " + message);
            GameObject.Find(listener).SendMessage(method, message);
        }
    }
}
