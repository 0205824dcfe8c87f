/*
 * Pays TNK offerwall points through Day7OfferwallAds. Each time the app resumes, it queries the
 * point balance and pays it, then spends it with purchaseItem. When TNK confirms the purchase, the
 * duplicate guard is cleared.
 */
using UnityEngine;

public class TnkHandler : TnkAd.EventHandler {
	public int lastPoint;

	// 초기화
	public void InitOfferwall(string userId)
	{
		handlerName = "TnkHandler";
		this.gameObject.name = handlerName;
		TnkAd.Plugin.Instance.initInstance();
		TnkAd.Plugin.Instance.applicationStarted();
		TnkAd.Plugin.Instance.setUserName(userId);
	}

	public void ShowOfferwall()
	{
		TnkAd.Plugin.Instance.showAdList();
	}

	public override void onReturnQueryPoint( int point ) 
	{
		// For example, a query returns 300, which is paid and stored. If the app resumes before
		// the purchase is confirmed, the query returns 300 again and is skipped.
		if (lastPoint == point) 
		{
			return;
		}

		if (point > 0) {
			if (true == Day7OfferwallAds.Instance.GivePointForUser (point)) {
				// Kept until TNK confirms the purchase, so the same balance queried again is not paid twice.
				lastPoint = point;
				Day7OfferwallAds.Instance.SendRetention ("TNK");
				TnkAd.Plugin.Instance.purchaseItem (point, "item01", handlerName);
			}
		}
	}

	public override void onReturnPurchaseItem( long curPoint, long seqId )
	{
		// Once the purchase is confirmed, the next balance of the same size counts as new points.
		lastPoint = 0;
	}

	void OnApplicationPause(bool pauseStatus) 
	{
		if (pauseStatus == false)
		{
			TnkAd.Plugin.Instance.queryPoint(handlerName);
		}
	}
}
