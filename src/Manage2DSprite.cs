/*
 * Fills a set of UI2DSprite slots from one asset bundle. The bundle is fetched in Awake, and in
 * Start each non-empty name i loads "name.png" into slot i. If the two lists differ in length,
 * nothing loads and an error is logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manage2DSprite : MonoBehaviour {

	public GameBundleManager.BundleName bundleName;
	public string ResourceDir;
	public UI2DSprite[] sprite2d;
	
	
	public List<string> imageName;
	private AssetBundle bundle;
	void Awake() {
		bundle = GameBundleManager.BundleLogic.getAssetBundle(bundleName);
	}
	void Start() {
		loadImages();
	}
	
	public void loadImages () {

		if(sprite2d.Length != imageName.Count) {
			Debug.LogError("loadImages() Error. Different length of List");
			return;
		}

		for(int i=0 ; i<imageName.Count ; i++) {
			if (imageName[i] != string.Empty) {
				sprite2d[i].sprite2D = bundle.LoadAsset<Sprite>(imageName[i] + ".png");
			} 
		}

	}
}
