// Stand-in for the Tapjoy SDK (TapjoyUnity): a placement's content is shown as nothing and dismissed at once;
// the balance is what a test credited. Also the TapjoyUnity.Internal pieces TapjoyUnityInit uses.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        // Nothing here connects, so this is never raised.
        public static event Action OnConnectSuccess { add { } remove { } }

        static int balance;

        // For tests: currency earned on the wall.
        public static void Credit(int amount)
        {
            balance += amount;
        }

        public static void GetCurrencyBalance()
        {
            if (OnGetCurrencyBalanceResponse != null)
                OnGetCurrencyBalanceResponse("Gold", balance);
        }

        public static void SpendCurrency(int amount)
        {
            if (amount <= balance)
                balance -= amount;
        }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement> OnContentDismiss;

        readonly string name;

        TJPlacement(string name)
        {
            this.name = name;
        }

        public static TJPlacement CreatePlacement(string name)
        {
            return new TJPlacement(name);
        }

        public string GetName()
        {
            return name;
        }

        public void RequestContent()
        {
            if (OnRequestSuccess != null)
                OnRequestSuccess(this);
        }

        public bool IsContentAvailable()
        {
            return true;
        }

        public void ShowContent()
        {
            Debug.Log("Tapjoy.ShowContent " + name);
            if (OnContentDismiss != null)
                OnContentDismiss(this);
        }
    }

    public abstract class TapjoyRuntimeCallbacks
    {
        public virtual string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static void Install()
        {
            Debug.Log("Tapjoy.Install");
        }
    }

    // Holds the scene hooks the init script gives; the SDK does nothing with scene changes here.
    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<UnityCompat.SceneCompat> GetActiveScene;
        public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene) { }
        public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode) { }
        public static void OnSceneUnloaded(UnityCompat.SceneCompat scene) { }
    }

    public static class UnityCompat
    {
        public class SceneCompat
        {
            public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path) { }
        }
    }
}
