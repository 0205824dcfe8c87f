using UnityEngine;
using IgaworksUnityAOS;

public class AdpopcornHandler : MonoBehaviour {

	// 초기화
	public void InitOfferwall(string userId)
	{
		IgaworksUnityPluginAOS.Adpopcorn.setUserId(userId);
	}

	public void ShowOfferwall()
	{
		IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
	}

	public void ShowPopup(string popupKey)
	{
		IgaworksUnityPluginAOS.Adpopcorn.openPopup(popupKey);
	}

	void OnEnable()
	{
		IgaworksUnityPluginAOS.Adpopcorn.OnClosedOfferwallPage += OnClosedOfferwallPage;
		IgaworksUnityPluginAOS.Adpopcorn.OnQueryPoint += OnQueryPoint;
	}

	void OnDisable()
	{
		IgaworksUnityPluginAOS.Adpopcorn.OnClosedOfferwallPage -= OnClosedOfferwallPage;
		IgaworksUnityPluginAOS.Adpopcorn.OnQueryPoint -= OnQueryPoint;
	}

	void OnClosedOfferwallPage()
	{
		// Closing the wall triggers a balance query, and payout happens in OnQueryPoint.
		IgaworksUnityPluginAOS.Adpopcorn.queryPoint();
	}

	void OnQueryPoint(int point)
	{
		if (point > 0)
		{
			if (true == Day7OfferwallAds.Instance.GivePointForUser (point)) {
				Day7OfferwallAds.Instance.SendRetention ("Adpopcorn");
				// Points are spent with Adpopcorn only after the game accepted them.
				IgaworksUnityPluginAOS.Adpopcorn.spendPoint(point);
			}
		}
	}
}
