using UnityEngine;
using System.Collections;
using IgaworksUnityAOS;
using TapjoyUnity;

/// <summary>
/// Hub that creates one handler per offerwall provider as child objects and turns their point
/// reports into Event_OfferwallSuccess.
/// </summary>
public class Day7OfferwallAds : MonoBehaviour {

	public static Day7OfferwallAds Instance {
		get {
			if (_instance == null) {
				// Looks up the scene's instance on first use; stays null if the scene has none.
				_instance = (Day7OfferwallAds)FindObjectOfType (typeof(Day7OfferwallAds));
			}
			return _instance;
		}
	}

	private static Day7OfferwallAds _instance;

	/// <summary>
	/// Subscribers receive the point amount. Handlers consume points with a provider only when at
	/// least one subscriber exists.
	/// </summary>
	public static event System.Action<int> Event_OfferwallSuccess;

	private TnkHandler _tnkHandler;
	private AdpopcornHandler _adpopcornHandler;
	private NasHandler _nasHandler;
	private TapjoyHandler _tapjoyHandler;

	// 오퍼월 포인트 지급
	public bool GivePointForUser(int point)
	{
		// Returns false with no listener, so handlers leave the points on the provider balance
		// instead of consuming them unseen.
		if (null != Event_OfferwallSuccess) {
			Event_OfferwallSuccess (point);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Children are parented here so they are destroyed along with this object.
	/// </summary>
	private GameObject AddChildObject(string componentName)
	{
		GameObject go = new GameObject();
		go.transform.parent = this.gameObject.transform;
		go.name = componentName;
		return go;
	}

	// 초기화
	IEnumerator Start () 
	{
        // Handler fields stay null until this one-second wait ends, so ShowPopup or any
        // ShowOfferwall call made earlier throws NullReferenceException.
        yield return new WaitForSeconds (1f);

		// Every provider receives the same user id.
		string userId = getUserId ();

        _tnkHandler = AddChildObject("TnkHandler").AddComponent<TnkHandler>();
        _tnkHandler.InitOfferwall(userId);

        _adpopcornHandler = AddChildObject("AdpopcornHandler").AddComponent<AdpopcornHandler>();
        _adpopcornHandler.InitOfferwall(userId);

        _nasHandler = AddChildObject("NasHandler").AddComponent<NasHandler>();
        _nasHandler.InitOfferwall(userId);

        _tapjoyHandler = AddChildObject("TapjoyHandler").AddComponent<TapjoyHandler>();
		_tapjoyHandler.InitOfferwall (userId);
	}

	// 광고 팝업 띄우기
	public void ShowPopup(string popupKey) // 팝업 
	{
		_adpopcornHandler.ShowPopup (popupKey);
	}
		
	// 오퍼월 오픈
	public void ShowOfferwall1()
	{
		ShowOfferwallTnk ();
	}
	public void ShowOfferwall2()
	{
		ShowOfferwallTapjoy ();
	}
	public void ShowOfferwall3()
	{
		ShowOfferwallAdpopcorn ();
	}
	public void ShowOfferwall4()
	{
		ShowOfferwallNas ();
	}

	public void ShowOfferwallTnk()
	{
		_tnkHandler.ShowOfferwall();
	}

	public void ShowOfferwallAdpopcorn()
	{
		_adpopcornHandler.ShowOfferwall();
	}

	public void ShowOfferwallNas()
	{
		_nasHandler.ShowOfferwall();
	}

	public void ShowOfferwallTapjoy()
	{
		_tapjoyHandler.ShowOfferwall();
	}

	// AdBrix

	/// <summary>
	/// 첫 방문(설치 시점과 다른 방문 시점이 다를 수 있음)에 대한 퍼널
	/// </summary>
	/// <param name="name">이벤트 이름(공백 없이 입력)에 따라 총 5000개의 퍼널 인식(5000개의 퍼널 이벤트 커스텀 개수의 의미).</param>
	public void SendFirstTimeExperience(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
	}

	/// <summary>
	/// 첫 방문(설치 시점과 다른 방문 시점이 다를 수 있음)에 대한 퍼널, 파라미터 추가
	/// </summary>
	/// <param name="name">이벤트 이름(공백 없이 입력)에 따라 총 5000개의 퍼널 인식(5000개의 퍼널 이벤트 커스텀 개수의 의미).</param>
	/// <param name="param">이벤트의 변수 파라미터 (String). 파라미터를 넘길 경우 총 5000개 이벤트 하위에 각각 무제한 파라미터가 추가됨.</param>
	public void SendFirstTimeExperience(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
	}

    /// <summary>
    /// [9월 1일 부터 해당 함수 사용 불가!]
    /// 앱 내의 구매 시점 확인에 대한 퍼널
    /// </summary>
    /// <param name="name">구매 이벤트 이름(공백 없이 입력)에 따라 총 5000개의 퍼널 인식(5000개의 퍼널 이벤트 커스텀 개수의 의미)</param>
    [System.Obsolete("9월 1일 부터 해당 함수 사용 불가!")]
    public void SendBuy(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.buy(name);
	}

    /// <summary>
    /// [9월 1일 부터 해당 함수 사용 불가!]
    /// 앱 내의 구매 시점 확인에 대한 퍼널 (파라미터 추가)
    /// </summary>
    /// <param name="name">구매 이벤트 이름(공백 없이 입력)에 따라 총 5000개의 퍼널 인식(5000개의 퍼널 이벤트 커스텀 개수의 의미)</param>
    /// <param name="param">구매 이벤트 변수 파라미터 (String) 파라미터를 넘길 경우 총 5000개 이벤트 하위에 각각 무제한 파라미터가 추가됨</param>
    [System.Obsolete("9월 1일 부터 해당 함수 사용 불가!")]
    public void SendBuy(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.buy(name, param);
	}

    /// <summary>
    /// 적하게 결재된 구매 정보 
    /// </summary>
    /// <param name="orderID">주문 id </param>
    /// <param name="productID">구매한 상품 id </param>
    /// <param name="productName">구매한 상품명 </param>
    /// <param name="price">구매금액 </param>
    public void SendBuy(string orderID, string productID, string productName, double price)
    {
        // Quantity is always 1, and the last two arguments are always null.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(orderID, productID, productName, price, 1, null, null);
    }

	/// <summary>
	/// 리텐션에 대한 이벤트 명 추가
	/// </summary>
	/// <param name="name">이벤트 이름(공백 없이 입력)에 따라 총 5000개의 퍼널 인식(5000개의 퍼널 이벤트 커스텀 개수의 의미)</param>
	public void SendRetention(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name);
	}

	/// <summary>
	/// 리텐션에 대한 이벤트 명과 파라미터 추가
	/// </summary>
	/// <param name="name">이벤트 이름(공백 없이 입력)에 따라 총 5000개의 퍼널 인식(5000개의 퍼널 이벤트 커스텀 개수의 의미)</param>
	/// <param name="param">이벤트 변수 파라미터 (String) 파라미터를 넘길 경우 총 5000개 이벤트 하위에 각각 무제한 파라미터가 추가됨</param>
	public void SendRetention(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name, param);
	}

	/// <summary>
	/// Generated once and kept in PlayerPrefs under "SYSTEM_GUID". If prefs are cleared, a new id
	/// is created and providers see a new user.
	/// </summary>
	public string getUserId() {
		string systemID = PlayerPrefs.GetString("SYSTEM_GUID", string.Empty);

		// An empty stored string counts as no id.
		if (systemID.Length == 0) {
			systemID = System.Guid.NewGuid ().ToString ();
			PlayerPrefs.SetString("SYSTEM_GUID", systemID);
			// Saved right away so a crash before the next save cannot produce a second id.
			PlayerPrefs.Save ();
		}
		return systemID;
	}
}
