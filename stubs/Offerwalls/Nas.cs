// Stand-in for the NAS offerwall SDK (Nas): the wall closes at once and earns nothing; the point query answers the balance a test credited.
using UnityEngine;

namespace Nas
{
    public class EventHandler : MonoBehaviour
    {
        protected string _handlerName;

        public virtual void OnNASWallClose() { }
        public virtual void OnUserPointSuccess(int point, string unit) { }
    }

    public class Plugin
    {
        public static readonly Plugin Instance = new Plugin();

        static int balance;
        string handlerName;

        // For tests: points earned on the wall.
        public static void Credit(int point)
        {
            balance += point;
        }

        public void init(bool testMode, string userId, string handlerName)
        {
            this.handlerName = handlerName;
            Debug.Log("Nas.init " + userId);
        }

        public void open(string userId)
        {
            Debug.Log("Nas.open " + userId);
            EventHandler handler = Handler();
            if (handler != null)
                handler.OnNASWallClose();
        }

        public void getUserPoint()
        {
            EventHandler handler = Handler();
            if (handler != null)
                handler.OnUserPointSuccess(balance, "point");
        }

        public void purchaseItem(string itemId, int point)
        {
            if (point <= balance)
                balance -= point;
        }

        // The SDK answers the object named in init.
        EventHandler Handler()
        {
            GameObject go = handlerName == null ? null : GameObject.Find(handlerName);
            return go == null ? null : go.GetComponent<EventHandler>();
        }
    }
}
