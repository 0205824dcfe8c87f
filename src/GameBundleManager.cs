/*
 * Runs the bundle loading screen, which cycles background images and shows a random status line at
 * each download step. It also shows progress as a percentage and a closing message when loading
 * ends. The nested BundleLogic reads the bundle list from an XML resource and downloads each
 * bundle that is not already available under a shared base address. It reports completion once
 * through a static event. Its static getAssetBundle helpers let other code fetch a loaded bundle
 * by enum value or by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBundleManager : MonoBehaviour {
	/// <summary>
	/// Each value is a position in the bundle list, so this order must match the order of the XML
	/// entries.
	/// </summary>
	public enum BundleName
	{
		bg = 0,
		minicut,
		insertimg,
		character,
		prologue,
		ending,
		record,
		illust,
		share_illust
	}

	public UILabel message;
	public UILabel progressLabel;
	public UIProgressBar progress;
	public UI2DSprite bg;

	

	BundleLogic logic;

	string[] ments = { 
		"일진 불러오는 중...", 
		"매점 빵 싹슬이 중...",
		"일진들 시선 피하는 중...",
		"태어난 걸 미안해 하는 중...",
		"100원에 한 대로 협상 중...",
		"골목을 돌아가는 중..."
	};
	string[] bgs = { "1", "2", "3" };

	#region Monobehaviour
	void Awake()
	{
		logic = new BundleLogic();
		// Starts the background loop, which changes the image every five seconds.
		StartCoroutine(BgChange(5));
	}

	IEnumerator Start () {
		baseManager.ActiveBanner(false);
		// The handlers are hooked before LoadBundles starts, so the first step and its progress
		// already reach the labels.
		AssetBundleManager.OnDLProgress = updateProgress;
		AssetBundleManager.OnStartStep = RandomMessage;
		BundleLogic.OnCompleteLoad += LoadEnd;
		yield return StartCoroutine(logic.LoadBundles());
	}
	#endregion

	int bgIdx = 0;
	IEnumerator BgChange(float nextTime)
	{
		
		// bgIdx keeps counting and the modulo wraps it: values 0, 1 and 2 show images 1, 2 and 3,
		// then 3 shows image 1 again.
		bg.sprite2D = Resources.Load<Sprite>("ResourceScene/png/" + bgs[bgIdx++ % bgs.Length]);
		yield return new WaitForSeconds(nextTime);
		// Each pass starts a new coroutine after the wait, so the images keep changing for as long
		// as this object's coroutines run.
		StartCoroutine(BgChange(nextTime));


	}

	public void RandomMessage()
	{
		int rIdx = Random.Range(0, ments.Length);
		message.text = ments[rIdx];
	}

	public void updateProgress(float p)
	{
		progress.value = p; //0~1
		if(p < 1f)
		{
			// The label shows the percentage with the bundle count: p 0.456 at bundle 2 of 9 shows
			// 45% (2/9). The int cast truncates rather than rounds.
			progressLabel.text = ((int)(p * 100)).ToString() + "%";
			progressLabel.text = string.Format("{0}% ({1}/{2})", ((int)(p * 100)).ToString(), logic.bIdx, logic.bundleCount);
		}
		else
		{
			// At a value of 1 or more, the percentage is replaced by the patching text.
			patching();
		}
	}

	public void patching()
	{
		progressLabel.text = "적용중...";
	}

	public void LoadEnd()
	{
		message.text = "이야기를 시작합니다.";
	}

	public class BundleLogic
	{
		public static string CommonUrl = "http://bundles.example/Game%2FAndroid%2F";
		
		/// <summary>
		/// Counts the bundles started so far, from one; the progress label reads it.
		/// </summary>
		public int bIdx = 0;

        public static event EventDelegate.Callback OnCompleteLoad;
		
		public class bundleInfo
		{
			public string bundleName = string.Empty;
			public int version = 0;
			public uint crc = 0;
		}

		List<bundleInfo> bundleList;

		/// <summary>
		/// Static, so it is built once and shared by every BundleLogic, including the short-lived
		/// ones created in getAssetBundle.
		/// </summary>
		static Dictionary<BundleName, bundleInfo> bundleData;

		public BundleLogic()
		{
            // The list itself is parsed again on each construction, even when bundleData already
            // exists.
            bundleList = XmlParser.Read<bundleInfo>("ResourceScene/Android/BundleData", false, false,false);
            
			if(bundleData == null)
			{
				bundleData = new Dictionary<BundleName, bundleInfo>();
				
				for(int i = 0; i < bundleList.Count; i++)
				{
					
					// Maps by position: the i-th XML entry becomes BundleName value i.
					bundleData.Add((BundleName)i, bundleList[i]);
				}
			}
		}

		public Dictionary<BundleName, bundleInfo> getBundleInfo()
		{
			return bundleData;
		}

		public int bundleCount
		{
			get
			{
				return bundleData.Count;
			}
		}

		public bool CacheCheck()
		{
			for (int i = 0; i < bundleList.Count; i++)
			{

				// Stops at the first bundle whose version is not cached, asks the player to
				// download, and returns false. Confirm pushes the resource scene and cancel quits.
				if (Caching.IsVersionCached(CommonUrl + bundleList[i].bundleName, bundleList[i].version) == false)
				{
                    Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen("새로운 게임 리소스를 다운로드 합니다.\n와이파이연결을 권장합니다.\n(약 111MB)",
                                                                            "*취소 시 게임이 종료됩니다.", "확인", "취소",
                                                                            () =>
                                                                            {
                                                                                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Resource.ToString());
                                                                                Day7ADLib.Instance.HideADMainIcon();
                                                                            },
                                                                            () =>
                                                                            {
                                                                                Application.Quit();
                                                                            });
                    return false;
				}
			}

			return true;
		}

		public IEnumerator LoadBundles()
		{
			
			AssetBundleManager.OnDLFailed = LoadFail;

			// BundleLogic is not a MonoBehaviour, so a temporary object runs the download
			// coroutines.
			GameObject BDLoadObj = new GameObject("BDLoadObj", typeof(BCLayer));
			
			for(int i = 0; i < bundleList.Count; i++)
			{
				// Incremented before the check, so the label shows the one-based position even for
				// bundles that are already available.
				bIdx++;
				
				// Downloads run one after another, and a bundle that AssetBundleManager already
				// returns is skipped.
				if (AssetBundleManager.getAssetBundle(CommonUrl + bundleList[i].bundleName, bundleList[i].version) == null)
				{
					yield return BDLoadObj.GetComponent<BCLayer>().StartCoroutine(AssetBundleManager.downloadAssetBundle(CommonUrl + bundleList[i].bundleName, bundleList[i].version, bundleList[i].crc));
				}

			}

			if(BDLoadObj != null) Destroy(BDLoadObj);
			if (OnCompleteLoad != null)
			{
				OnCompleteLoad();
				// Cleared after firing, so each subscriber runs once and handlers do not pile up
				// over later loads.
				OnCompleteLoad = null;
			}
			// The failure handler is attached only while this loop runs.
			AssetBundleManager.OnDLFailed = null;

			yield break;
		}

		public void LoadFail(string error)
		{
			Debug.LogError(error);

            // Any download failure shows a single-button popup that quits the application.
            Singleton<MasterPopUpManager>.Instance.OkPopUpOpen("필요한 리소스를 받을 수 없습니다. 잠시 후 다시 시도해 주세요.", () =>
            {
                Application.Quit();
            });

		}

		public static AssetBundle getAssetBundle(BundleName name)
		{
			// Creates a BundleLogic only to read the shared static table.
			bundleInfo info = new BundleLogic().getBundleInfo()[name];
			AssetBundle bundle = AssetBundleManager.getAssetBundle(CommonUrl + info.bundleName, info.version);
			return bundle;
		}

		

		public static AssetBundle getAssetBundle(string name)
		{
			bundleInfo info = new BundleLogic().getBundleInfo(name);
			AssetBundle bundle = AssetBundleManager.getAssetBundle(CommonUrl + info.bundleName, info.version);
			return bundle;
		}

		public bundleInfo getBundleInfo(string name)
		{
			for(int i = 0; i < bundleList.Count; i++)
			{
				if(bundleList[i].bundleName == name)
				{
					return bundleList[i];
				}
			}
			// Returns null when no entry has that bundle name.
			return null;
		}
	}

}
