/*
 * Connects the Nas offerwall to Day7OfferwallAds. Closing the wall asks for the user's point
 * balance, and a positive balance goes to GivePointForUser.
 */
using UnityEngine;

public class NasHandler : Nas.EventHandler {

	private string _userId;
	// 초기화
	public void InitOfferwall(string userId)
	{
		_userId = userId;
		_handlerName = "NasHandler";
		this.gameObject.name = _handlerName;
		Nas.Plugin.Instance.init(false, userId, "NasHandler");
	}

	public void ShowOfferwall()
	{
		Nas.Plugin.Instance.open (_userId);
	}

	public override void OnNASWallClose ()
	{
		Nas.Plugin.Instance.getUserPoint();
	}

	public override void OnUserPointSuccess(int point, string unit) 
	{
		if (point > 0) 
		{
			// The points are spent with purchaseItem only when a listener took them; otherwise the
			// balance is left for the next close.
			if (true == Day7OfferwallAds.Instance.GivePointForUser (point)) {
				Day7OfferwallAds.Instance.SendRetention ("Nas");
				Nas.Plugin.Instance.purchaseItem (Day7SDKSettings.Instance.OfferwallNasItemId, point);
			}
		}
	}
}
