// Stand-in for the Day7 ad SDK (Day7ADLib, Day7AdPlugin.AndroidInterface): init succeeds at once, no ad is shown, the front ad closes on the next frame.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class Day7ADLib
{
    public enum Brand { _ALSAVIO }
    public enum Orientation { Portrait }
    public enum AniType { none }

    public static readonly Day7ADLib Instance = new Day7ADLib();

    public bool isInitSuccess { get; private set; }

    public void Init(Brand brand, Orientation orientation, Vector2 screenSize, SystemLanguage language)
    {
        isInitSuccess = true;
        Debug.Log("Day7ADLib.Init " + brand + " " + orientation);
    }

    public bool isUseDay7Ad()
    {
        return true;
    }

    // The front ad is closed on the next frame, as a player closes it; onClose runs then.
    public void ShowADFront(AniType aniType, Action onClose = null)
    {
        Debug.Log("Day7ADLib.ShowADFront " + aniType);
        if (onClose != null)
        {
            MonoBehaviour ad = new GameObject("Day7ADFront").AddComponent<MonoBehaviour>();
            ad.StartCoroutine(Close(ad, onClose));
        }
    }

    static IEnumerator Close(MonoBehaviour ad, Action onClose)
    {
        yield return null;
        UnityEngine.Object.Destroy(ad.gameObject);
        onClose();
    }

    public void ShowADMainIcon() { Debug.Log("Day7ADLib.ShowADMainIcon"); }
    public void HideADMainIcon() { Debug.Log("Day7ADLib.HideADMainIcon"); }
    public void ShowADEnd() { Debug.Log("Day7ADLib.ShowADEnd"); }
    public void ShowADMid() { Debug.Log("Day7ADLib.ShowADMid"); }
}

namespace Day7AdPlugin
{
    // The permission is granted once requestPermission is called; the grant is a file in the prefs folder, so a restart keeps it.
    public static class AndroidInterface
    {
        static string GrantFile { get { return Path.Combine(Engine.PrefsFolder, "permission_granted"); } }

        public static bool checkPermission()
        {
            return File.Exists(GrantFile);
        }

        public static void requestPermission()
        {
            Directory.CreateDirectory(Engine.PrefsFolder);
            File.WriteAllText(GrantFile, "granted");
            Debug.Log("AndroidInterface.requestPermission: granted");
        }
    }
}
