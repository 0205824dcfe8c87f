/*
 * Intro scene: hides the banner on start. When EnterGame is called, it waits until the ad library
 * reports init success, then replaces the scene with Main.
 */
using UnityEngine;
using System.Collections;

public class IntroManager : BCScene {

	void Start () {

		baseManager.ActiveBanner(false);
	}

	public void EnterGame() {
		StartCoroutine(IEEnterGame());
	}

	IEnumerator IEEnterGame() {
		yield return null;

		while (!Day7ADLib.Instance.isInitSuccess) {
			yield return null;
		}
		initAdComplete(true);
	}

	void OnEnable () {
	}

	void OnDisable () {
	}

	void initAdComplete (bool flag) {
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
	}
}
