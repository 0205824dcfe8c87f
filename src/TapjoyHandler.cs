/*
 * Drives the Tapjoy offerwall as a chain of callbacks. ShowOfferwall requests content, request
 * success shows it, and dismissal asks for the currency balance. A positive balance goes to
 * GivePointForUser and is then spent.
 */
using UnityEngine;
using TapjoyUnity;

public class TapjoyHandler : MonoBehaviour
{
	public TJPlacement offerwallPlacement;

	// 초기화
	public void InitOfferwall(string userId)
	{
		if (offerwallPlacement == null) {
			offerwallPlacement = TJPlacement.CreatePlacement(Day7SDKSettings.Instance.OfferwallTapjoyPlacementName);
		}
	}

	public void ShowOfferwall()
	{
        if (offerwallPlacement != null) {
            offerwallPlacement.RequestContent ();
        }
	}

	/// <summary>
	/// These static events are added here and removed in OnDisable, so a disabled handler gets no
	/// callbacks and adds no duplicate subscriptions.
	/// </summary>
	void OnEnable()
	{
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;

		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
	}

	void OnDisable()
	{
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;

		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;

		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		if (balance > 0) {
			if (true == Day7OfferwallAds.Instance.GivePointForUser (balance)) {
				Day7OfferwallAds.Instance.SendRetention ("Tapjoy");
				Tapjoy.SpendCurrency (balance);
			}
		}
	}

	public void HandlePlacementRequestSuccess(TJPlacement placement)
	{
        // OnRequestSuccess is static and fires for every placement, so the name check keeps this
        // code from showing other content.
        if (placement.IsContentAvailable() && placement.GetName().Equals(Day7SDKSettings.Instance.OfferwallTapjoyPlacementName))
        {
            placement.ShowContent();
	    }
	}

	public void HandlePlacementContentDismiss(TJPlacement placement)
	{
		Tapjoy.GetCurrencyBalance ();
	}

	public void HandleConnectSuccess()
	{
		// A successful connect creates a new placement, replacing any one made in InitOfferwall.
		offerwallPlacement = TJPlacement.CreatePlacement(Day7SDKSettings.Instance.OfferwallTapjoyPlacementName);
	}
}
