/*
 * Shows a single cut-in image as a layer. setMinicutPopUp picks the asset bundle named by
 * bundleType and fills either the 2D sprite or the atlas sprite. Start hides the buttons and
 * disables touch, and AnimationEnd turns both back on. EndLayer runs the stored OnEnd callback
 * before destroying the object.
 */
using UnityEngine;

public class MinicutPopUp : BCLayer {
    public UI2DSprite image;
    public UISprite imageSprite;
    public UIButton TouchObj;
    public GameObject Btns;
    public GameBundleManager.BundleName bundleType = GameBundleManager.BundleName.minicut;
    public string commonPath = "Minicut/";

    public EventDelegate.Callback OnEnd;

    private void close(){
		Destroy (gameObject);
	}

	void Start () {
        if(Btns != null)
            Btns.SetActive(false);
        TouchObj.enabled = false; 
    }
	
	public override void StartLayer(){
        base.StartLayer();
        gameObject.SetActive(true);
    }

    public override void EndLayer(){
        base.EndLayer();
        if (OnEnd != null)
            OnEnd();
        close();
    }

    public void AnimationEnd()
    {
        TouchObj.enabled = true;
        if (Btns != null)
            Btns.SetActive(true);
    }

    public void setMinicutPopUp(string ImageName, EventDelegate.Callback OnEndCut)
    {
        // Both cases read from this bundle, so the bundle for bundleType must already be loaded.
        // Any other enum value skips the switch, leaving the image unchanged, but the callback is
        // still stored.
        AssetBundle AB = GameBundleManager.BundleLogic.getAssetBundle(bundleType);
        switch(bundleType)
        {
            case GameBundleManager.BundleName.minicut:
                image.sprite2D = Resources.Load<Sprite>(commonPath + ImageName);
                image.sprite2D = AB.LoadAsset<Sprite>(ImageName + ".png");
                image.MakePixelPerfect();
                break;

            case GameBundleManager.BundleName.insertimg:
                // The insertimg bundle holds one atlas prefab, and ImageName selects a sprite
                // inside that atlas rather than a separate asset.
                imageSprite.atlas = ((GameObject)AB.LoadAsset("insertImage.prefab")).GetComponent<UIAtlas>();
                imageSprite.spriteName = ImageName;
                imageSprite.MakePixelPerfect();
                break;
        }
         OnEnd = OnEndCut;
    }
}
