/*
 * Sets app-wide runtime settings, starts the ad library and server time, chooses the first scene
 * by permission state, and runs the full-screen fade around scene changes. Awake publishes the
 * Fade and banner objects through static fields, so the static fade and banner helpers need this
 * component to have woken first.
 */
using System;
using System.Collections;
using UnityEngine;

public class baseManager : MonoBehaviour
{
	private delegate IEnumerator Routine();

	public static float fadeDuration = 0.7f;

	public static GameObject fadeObj;

	public GameObject Fade;

	public static GameObject bannerObj;

	public GameObject banner;

	private static EventDelegate.Callback fadeOutFinished;

	private static EventDelegate.Callback fadeInFinished;

	private void Awake()
	{
		// -1 is SleepTimeout.NeverSleep. Turning vSync off lets targetFrameRate govern the frame
		// rate.
		Screen.sleepTimeout = -1;
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		fadeObj = Fade;
		bannerObj = banner;
		BCSceneManager.Instance.Exit += Exit;
		Singleton<TimeManager>.Instance.startGetServerTime();
	}

	private void Start()
	{
		Day7ADLib.Instance.Init(Day7ADLib.Brand._ALSAVIO, Day7ADLib.Orientation.Portrait, new Vector2(720f, 1280f), SystemLanguage.Korean);
		Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false);
		// Without the permission, the permission scene is pushed first; otherwise the intro is
		// pushed directly.
		if (!Day7AdPlugin.AndroidInterface.checkPermission())
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.PermissionScene.ToString());
		}
		else
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Intro.ToString());
		}
		StartCoroutine(addFadeEvent());
	}

	/// <summary>
	/// Subscribing only after one fade duration means scene-change events raised before then, such
	/// as those from the push in Start, reach no fade handler.
	/// </summary>
	private IEnumerator addFadeEvent()
	{
		yield return new WaitForSeconds(fadeDuration);
		BCSceneManager.Instance.SceneChageStart += OnSceneChangeStart;
		BCSceneManager.Instance.SceneChageEnd += OnSceneChangeEnd;
	}

	/// <summary>
	/// Waits for routine1 to finish, then starts routine2 without waiting for it. FadeInOut uses
	/// this to cover and then uncover the screen, about 1.4 s in total with the default 0.7 s.
	/// </summary>
	private IEnumerator OrderRoutine(Routine routine1, Routine routine2)
	{
		Debug.Log("OrderRoutine1");
		yield return StartCoroutine(routine1());
		Debug.Log("OrderRoutine2");
		StartCoroutine(routine2());
	}

	public IEnumerator fadeIn()
	{
		fadeObj.GetComponent<UISprite>().alpha = 0f;
		fadeObj.SetActive(value: true);
		TweenAlpha.Begin(fadeObj, fadeDuration, 1f);
		yield return new WaitForSeconds(fadeDuration);
	}

	public IEnumerator fadeOut()
	{
		fadeObj.GetComponent<UISprite>().alpha = 1f;
		TweenAlpha.Begin(fadeObj, fadeDuration, 0.001f);
		yield return new WaitForSeconds(fadeDuration);
		fadeObj.SetActive(value: false);
	}

	public void FadeInOut()
	{
		StartCoroutine(OrderRoutine(fadeIn, fadeOut));
	}

	public void OnSceneChangeStart(string sceneName)
	{
		// Delays the scene switch by one fade duration so the cover is complete first. The string
		// form of StartCoroutine lets the fade be stopped by name.
		BCSceneManager.Instance.sceneChageStartDelay = fadeDuration;
		StartCoroutine("fadeIn");
	}

	public void OnSceneChangeEnd(string sceneName)
	{
		StartCoroutine("fadeOut");
	}

	public void Exit()
	{
		Day7ADLib.Instance.ShowADEnd();
	}

	/// <summary>
	/// Unlike the coroutines, the static helpers fade over twice fadeDuration (1.4 s by default).
	/// They end by hiding the object through a cached finish delegate that also clears the tween's
	/// finish list, so each call's handler runs once.
	/// </summary>
	public static void FadeOut()
	{
		fadeObj.GetComponent<UISprite>().alpha = 0f;
		fadeObj.SetActive(value: true);
		TweenAlpha.Begin(fadeObj, fadeDuration * 2f, 1f);
		System.Collections.Generic.List<EventDelegate> onFinished = fadeObj.GetComponent<TweenAlpha>().onFinished;
		if (fadeOutFinished == null)
		{
			fadeOutFinished = delegate
			{
				fadeObj.SetActive(value: false);
				fadeObj.GetComponent<TweenAlpha>().RemoveAllOnFinished();
			};
		}
		onFinished.Add(new EventDelegate(fadeOutFinished));
	}

	public static void FadeIn()
	{
		fadeObj.GetComponent<UISprite>().alpha = 1f;
		fadeObj.SetActive(value: true);
		TweenAlpha.Begin(fadeObj, fadeDuration * 2f, 0.001f);
		System.Collections.Generic.List<EventDelegate> onFinished = fadeObj.GetComponent<TweenAlpha>().onFinished;
		if (fadeInFinished == null)
		{
			fadeInFinished = delegate
			{
				fadeObj.SetActive(value: false);
				fadeObj.GetComponent<TweenAlpha>().RemoveAllOnFinished();
			};
		}
		onFinished.Add(new EventDelegate(fadeInFinished));
	}

	public void backPress()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_BACKKEY);
		AudioController.Play("e_button");
	}

	/// <summary>
	/// SetActive is only called when the requested state differs from the current one.
	/// </summary>
	public static void ActiveBanner(bool active)
	{
		if (bannerObj.activeSelf != active)
		{
			bannerObj.SetActive(active);
		}
	}
}
