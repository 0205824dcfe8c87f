/*
 * Keeps the gold balance in Singleton<DataTable>.Instance.Gold. gainGold adds to it and loseGold
 * subtracts from it, and each passes the new total to goldUIset so labels such as GoldBar refresh.
 * While enabled, the component also turns offerwall points, finished reward videos and in-app
 * purchases into gold. It subscribes to those sources in OnEnable and unsubscribes in OnDisable.
 * Purchases of two package product IDs also grant shop items and refresh the MyRoom scene when it
 * is current.
 */
using UnityEngine;
using System;

public class GoldManager : MonoBehaviour
{
	/// <summary>
	/// Gold granted for each finished reward video.
	/// </summary>
	public const int vRewardGold = 60;
	/// <summary>
	/// Upper bound for DataTable.VideoCount.
	/// </summary>
	public const int vLimit = 5;
	public static event Action<int> goldUIset;
	public static event EventDelegate.Callback videoUIChange;

	/// <summary>
	/// Shows the "+N" notice first, then adds the gold with the default coin sound.
	/// </summary>
	public static void gainGoldPopup(int gold)
	{
		Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+" + gold + " 골드");
		gainGold(gold);
		
	}

	public static void gainGold(int gold)
	{
		gainGold(gold, true);
	}

	/// <summary>
	/// Adds gold without checking its sign, writes the total back, notifies listeners, and plays
	/// e_gold unless isSound is false.
	/// </summary>
	public static void gainGold(int gold, bool isSound = true)
	{
		int curGold = Singleton<DataTable>.Instance.Gold;
		curGold += gold;
		Singleton<DataTable>.Instance.Gold = curGold;
		if(goldUIset != null)
		{
			goldUIset(curGold);
		}
		if(isSound)
			AudioController.Play("e_gold");
	}
	
	/// <summary>
	/// If gold exceeds the balance, nothing is deducted, callback does not run and a prompt offers
	/// the charge popup. Otherwise callback runs before the balance is written, e.g. balance 100
	/// and cost 30 gives 70 after callback returns.
	/// </summary>
	public static void loseGold(int gold, EventDelegate.Callback callback)
	{
		int curGold = Singleton<DataTable>.Instance.Gold;
		if(gold > curGold)
		{
			Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen("골드가 부족합니다.\n 충전소로 이동합니다.", "", "확인", "취소", Singleton<MasterPopUpManager>.Instance.ChargePopOpen);
		}
		else
		{
			if(callback != null)
			{
				callback();
			}
			curGold -= gold;
			if(curGold < 0)
				curGold = 0;
			Singleton<DataTable>.Instance.Gold = curGold;
			if(goldUIset != null)
			{
				goldUIset(curGold);
			}
		}
	}

	void OnEnable()
	{
		Day7OfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += VideoReward;
		Day7InappManager.PurchaseSucceedEvent += OnPurchaseSucceed;
	}

	void OnDisable()
	{
		Day7OfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= VideoReward;
		Day7InappManager.PurchaseSucceedEvent -= OnPurchaseSucceed;
	}

	void Start()
	{
		// Initializes the in-app manager once this component starts.
		Singleton<Day7InappManager>.Instance.Init();
	}
	
	
	public void FreeCharge1()
	{
		Day7OfferwallAds.Instance.ShowOfferwall1();
	}

	public void FreeCharge2()
	{
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}

	public void FreeCharge3()
	{
		Day7OfferwallAds.Instance.ShowOfferwall3();
	}

	public void FreeCharge4()
	{
		Day7OfferwallAds.Instance.ShowOfferwall4();
	}



	private void OfferwallSuccess(int point)
	{
		Debug.Log("give point : "+point);
		gainGold(point);
		Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+"+point+" 골드");
	}




	private void VideoReward()
	{
		gainGold(vRewardGold);
		// Counts the video up to vLimit: 4 becomes 5, and 5 stays 5; the gold above is granted
		// regardless of the count.
		Singleton<DataTable>.Instance.VideoCount = (Singleton<DataTable>.Instance.VideoCount >= vLimit) ? vLimit : Singleton<DataTable>.Instance.VideoCount + 1;
		if(videoUIChange != null)
		{
			videoUIChange();
		}
		Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+"+vRewardGold+" 골드");
	}

	private void OnPurchaseSucceed(Day7InappManager.Product product)
	{
		string ID;

		// Every product first grants its product_give_cash and reports the purchase through
		// SendBuy; the package checks below add to that.
		gainGold(product.product_give_cash);
		Day7OfferwallAds.Instance.SendBuy(product.product_idx.ToString(), product.product_id, "", product.product_cost);

		if(product.product_id == "package_5500")
		{
			ID = "500001";
			Singleton<ShopManager>.Instance.BuyComplete(ID);
			// Asks the MyRoom scene, only when it is current and has a scene object, to re-check
			// its package button.
			if(BCSceneManager.Instance.CurrentScene().name == SceneList.MyRoom.ToString() && BCSceneManager.Instance.CurrentScene().scene != null)
			{
				BCSceneManager.Instance.CurrentScene().scene.SendMessage("packageBtnCheck");
			}
		}
		if(product.product_id == "package_9999")
		{
			// Marks these ten item IDs as bought, then buys 101016 and equips it in slot 0 from
			// the purchase callback; the lambda reads ID, which keeps "101016" from here on.
			string [] id_array = new string[]{ "302001", "303001", "304001", "305001", "306001", "402001", "403001", "404001", "405001", "406001" };
			for(int i = 0; i < id_array.Length; i++)
			{
				Singleton<ShopManager>.Instance.BuyComplete(id_array[i]);
			}
			
			ID = "101016";
			Singleton<ShopManager>.Instance.BuyItem(ID, () =>
			{
				Singleton<ShopManager>.Instance.EquipItem(0, ID, null, true);
			});
			if(BCSceneManager.Instance.CurrentScene().name == SceneList.MyRoom.ToString() && BCSceneManager.Instance.CurrentScene().scene != null)
			{
				BCSceneManager.Instance.CurrentScene().scene.SendMessage("packageBtnCheck");
				
				// Takes the pending package popup layer, clears the static reference so it is
				// queued only once, and adds it as a wait layer on the current scene.
				BCLayer layer = MyRoomManager.packagePopUp;
				MyRoomManager.packagePopUp = null;
				BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(layer);
			}
			Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("매력도 +" + Singleton<ShopManager>.Instance.getShopItemData[ID].charisma);
		}
		
		// The gold notice is shown for every product, after any package notice.
		Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("+"+product.product_give_cash+" 골드");
	}
}
