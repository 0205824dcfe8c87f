/*
 * Shows an illustration prefab from the illust bundle under center and runs a caller-supplied
 * callback on every screen touch.
 */
using UnityEngine;

public class Illust : MonoBehaviour {
    public GameObject center;
    public EventDelegate.Callback OnScreenTouch;

    public void ScreenTouch()
    {
        if (OnScreenTouch != null)
            OnScreenTouch();
    }

    public void setIllustPopUp(string resName, EventDelegate.Callback OnTouch)
    {
        AssetBundle bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.illust);

        // Earlier illustrations are destroyed first, so only one shows. The new one sits at
        // center's origin at unit scale.
        NGUITools.DestroyChildren(center.transform);
        Transform go = Instantiate(bundle.LoadAsset<GameObject>(resName + ".prefab").transform);

        go.parent = center.transform;
        go.localScale = new Vector3(1f, 1f, 1f);
        go.localPosition = new Vector3(0f, 0f, 0f);

        OnScreenTouch = OnTouch;
    }
}
