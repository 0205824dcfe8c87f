// Stand-in for the TNK offerwall SDK (TnkAd): the wall earns nothing; the point query answers the balance a test credited.
using UnityEngine;

namespace TnkAd
{
    public class EventHandler : MonoBehaviour
    {
        public string handlerName;

        public virtual void onReturnQueryPoint(int point) { }
        public virtual void onReturnPurchaseItem(long curPoint, long seqId) { }
    }

    public class Plugin
    {
        public static readonly Plugin Instance = new Plugin();

        static int balance;
        static long seqId;

        // For tests: points earned on the wall.
        public static void Credit(int point)
        {
            balance += point;
        }

        public void initInstance() { Debug.Log("TnkAd.initInstance"); }
        public void applicationStarted() { Debug.Log("TnkAd.applicationStarted"); }
        public void setUserName(string userName) { Debug.Log("TnkAd.setUserName " + userName); }
        public void showAdList() { Debug.Log("TnkAd.showAdList"); }

        public void queryPoint(string handlerName)
        {
            EventHandler handler = Handler(handlerName);
            if (handler != null)
                handler.onReturnQueryPoint(balance);
        }

        public void purchaseItem(int point, string itemName, string handlerName)
        {
            if (point > balance)
                return;
            balance -= point;
            EventHandler handler = Handler(handlerName);
            if (handler != null)
                handler.onReturnPurchaseItem(balance, ++seqId);
        }

        // The SDK answers the object named handlerName.
        static EventHandler Handler(string name)
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<EventHandler>();
        }
    }
}
