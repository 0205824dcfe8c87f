// Stand-in for the AssetBundleManager helper: downloads bundles through WWW.LoadFromCacheOrDownload and keeps
// the loaded ones by URL and version.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleManager
{
    public static Action<float> OnDLProgress;
    public static Action OnStartStep;
    public static Action<string> OnDLFailed;

    static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public static AssetBundle getAssetBundle(string url, int version)
    {
        AssetBundle bundle;
        return bundles.TryGetValue(url + "#" + version, out bundle) ? bundle : null;
    }

    public static IEnumerator downloadAssetBundle(string url, int version, uint crc)
    {
        if (OnStartStep != null)
            OnStartStep();
        if (OnDLProgress != null)
            OnDLProgress(0f);
        WWW www = WWW.LoadFromCacheOrDownload(url, version, crc);
        yield return www;
        if (www.error != null)
        {
            if (OnDLFailed != null)
                OnDLFailed(www.error);
            yield break;
        }
        bundles[url + "#" + version] = www.assetBundle;
        if (OnDLProgress != null)
            OnDLProgress(1f);
    }
}
