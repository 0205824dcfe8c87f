using UnityEngine;


public class ShareManager : MonoBehaviour {

	/// <summary>
	/// Index order must match SHARE_TARGET, target_URL and goBtns, since one index selects from all
	/// of them.
	/// </summary>
	private string[] target = {	"youtube", "instagram", "twitter", "facebook"};
	private string[] target_URL = {
		"https://youtube.example/channel/sample-studio",
		"https://instagram.example/sample_studio/",
		"https://twitter.example/samplestudio",
		"https://facebook.example/samplestudio/"
	};

	public enum SHARE_TARGET {
		NONE = -1,
		YOUTUBE = 0,
		INSTAGRAM,
		TWITTER,
		FACEBOOK,
		COUNT
	};

	private SHARE_TARGET SelectTarget = SHARE_TARGET.NONE;

	/// <summary>
	/// One flag per target, read from keys such as "SHARE_REWARD_youtube". Any nonzero value means
	/// the reward was claimed.
	/// </summary>
	private bool[] isReward;

	public GameObject[] goBtns;
	public int nReward;

	public static event System.Action<int> OnReward;
	public static event System.Action OnUpdate;

	private UILabel[] uiLabels;

	// 팝업이 열렸을 때 이벤트 핸들러 추가
	void OnEnable ()
	{
		// Added on each enable and removed on disable, so reopening the popup does not stack
		// handlers.
		OnReward += GoldManager.gainGoldPopup;

		this.Init ();
	}
	// 팝업이 닫혔을 때 이벤트 핸들러 제거
	void OnDisable ()
	{
		OnReward -= GoldManager.gainGoldPopup;
	}
	// UI 갱신
	public void UpdateUI()
	{

	}

	// Share 보상 UI 셋업
	public void Setup()
	{
		// Each child label pairs by index with isReward and goBtns, so neither may be shorter than
		// the label list.
		for (int n = 0; n < uiLabels.Length; ++n) {
			uiLabels [n].text = nReward.ToString ();
			if (isReward [n]) {
				goBtns [n].transform.Find("Sprite").gameObject.SetActive (false);
			} else {
				goBtns [n].transform.Find("Sprite").gameObject.SetActive(true);
			}
		}
	}

	// Share 기능 초기화
	public void Init()
	{
		uiLabels = gameObject.GetComponentsInChildren<UILabel> ();
		isReward = new bool[4];
		for (int n = 0; n < target.Length; ++n) {
			isReward[n] = (PlayerPrefs.GetInt (string.Format ("SHARE_REWARD_{0}", target [n]), 0) == 0) ? false : true;
		}

		Setup ();
	}

	// app.OpenURL로 Share한 앱에서 돌아오면 보상을 해준다.
	void OnApplicationPause(bool pause)
	{
		// Any resume while a target is selected counts as a finished visit, and the reward is
		// granted on return from OpenURL.
		if (pause == false) {
			int nIndex = (int)SelectTarget;
			if (nIndex > isReward.Length || nIndex < 0) return;

			if (isReward [nIndex] == false)
			{
				if (SelectTarget != SHARE_TARGET.NONE && SelectTarget != SHARE_TARGET.COUNT)
				{
					// 공유가 성공했으니 더 이상 보상을 받지 못하도록 플래그를 바꾼다.
					PlayerPrefs.SetInt (string.Format ("SHARE_REWARD_{0}", target [nIndex]), 1);

					isReward [nIndex] = true;
					Setup ();

					// 보상에 관련된 팝업을 띄우고 팝업이 뜬 후 Event를 보낸다 이벤트 핸들러는 OnEnable에서 적용
					if (OnReward != null) {
						OnReward (nReward);
					}

					if (OnUpdate != null) {
						OnUpdate ();
					}
				}

				// Cleared so a later resume does not act on the same click.
				SelectTarget = SHARE_TARGET.NONE;
			}
		}
	}

	// 어떤 Sns버튼이 클릭되었는지 찾아간다.
	public void DoOnClickSharebtn(GameObject go)
	{
		for (int n = 0; n < goBtns.Length; ++n) {
			if (goBtns [n] == go) {
				// A button's position in goBtns doubles as the target index.
				SelectTarget = (SHARE_TARGET)n;
				Application.OpenURL (target_URL[n]);
				break;
			}
		}
	}
}
