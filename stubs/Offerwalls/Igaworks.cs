// Stand-in for the IGAWorks SDK (IgaworksUnityAOS): Adbrix analytics calls are logged; the Adpopcorn offerwall
// closes at once and earns nothing, its point query answers the balance a test credited.
using System;
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static class Adbrix
        {
            public static void firstTimeExperience(string name) { Debug.Log("Adbrix.firstTimeExperience " + name); }
            public static void firstTimeExperience(string name, string param) { Debug.Log("Adbrix.firstTimeExperience " + name + " " + param); }
            public static void retention(string name) { Debug.Log("Adbrix.retention " + name); }
            public static void retention(string name, string param) { Debug.Log("Adbrix.retention " + name + " " + param); }
            public static void buy(string name) { Debug.Log("Adbrix.buy " + name); }
            public static void buy(string name, string param) { Debug.Log("Adbrix.buy " + name + " " + param); }

            /// <summary>
            /// Only order, product, price and quantity reach the log; productName, currency and
            /// category are ignored.
            /// </summary>
            public static void purchase(string orderID, string productID, string productName, double price, int quantity, string currency, string category)
            {
                Debug.Log("Adbrix.purchase " + orderID + " " + productID + " " + price + " x" + quantity);
            }
        }

        public static class Adpopcorn
        {
            // Raised when the offerwall closes.
            public static event Action OnClosedOfferwallPage;
            // Answers queryPoint with the balance.
            public static event Action<int> OnQueryPoint;

            static int balance;

            // For tests: points earned on the wall.
            public static void Credit(int point)
            {
                balance += point;
            }

            public static void setUserId(string userId) { Debug.Log("Adpopcorn.setUserId " + userId); }
            public static void openPopup(string popupKey) { Debug.Log("Adpopcorn.openPopup " + popupKey); }

            public static void openOfferwall()
            {
                Debug.Log("Adpopcorn.openOfferwall");
                if (OnClosedOfferwallPage != null)
                    OnClosedOfferwallPage();
            }

            public static void queryPoint()
            {
                if (OnQueryPoint != null)
                    OnQueryPoint(balance);
            }

            public static void spendPoint(int point)
            {
                // A spend above the balance is dropped with no event: spending 5 from a balance of
                // 3 leaves 3.
                if (point <= balance)
                    balance -= point;
            }
        }
    }
}
