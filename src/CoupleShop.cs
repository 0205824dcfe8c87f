/*
 * Shows one couple set item as a shop layer inside the room manager and sends its buy, equip and
 * unequip buttons to the shop and data-table singletons. setCoupleShopPage fills the shared
 * EquipItemManager from the set list and sets its button state from the buy and equip records. It
 * then closes any other open shop layer and queues this layer on myroom. SetIndex holds the open
 * page and goes back to -1 in EndLayer, so the next call rebuilds the view. Equip and unequip
 * record the current set in NowCoupleBoy, stored as page plus one.
 */
using UnityEngine;

public class CoupleShop : BCLayer {

	public MyRoomManager myroom;

	public EquipItemManager CoupleSet;
	public GameObject[] otherShops;
	public Animator anim;
	ShopManager.CoupleSetItem CoupleSetInfo = new ShopManager.CoupleSetItem();
	/// <summary>
	/// -1 means no page is shown, so the first setCoupleShopPage call always passes the guard.
	/// </summary>
	int SetIndex = -1;
	/// <summary>
	/// Cleared around the equip that runs right after a purchase, so that path skips the
	/// look-change particle.
	/// </summary>
	bool isParticle = true;
	public void setCoupleShopPage(int PageIdx) {

		// Calling again with the page already open does nothing, so the layer is not queued a
		// second time.
		if(SetIndex != PageIdx) {

			SetIndex = PageIdx;
			CoupleSetInfo = Singleton<ShopManager>.Instance.CoupleSetInfo[PageIdx];

			Sprite spr = Resources.Load<Sprite>("Shop/s_date_set"+(PageIdx+1));

			// Must be set before SetItem, which builds the 2D sprite path from resPath when the
			// item view has no atlas sprite.
			CoupleSet.resPath = "Shop/";
			CoupleSet.SetItem(Singleton<ShopManager>.Instance.getShopItemData[CoupleSetInfo.ID], 0);

			CoupleSet.OnBuyBtnClick = CoupleItemBuy;
			CoupleSet.OnEquipBtnClick = CoupleItemEquip;
			CoupleSet.OnUnEquipBtnClick = CoupleItemUnEquip;

			if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(CoupleSetInfo.ID)) { //buy
				if(Singleton<DataTable>.Instance.CharEquipData.containsItem(0, CoupleSetInfo.ID)) { //equip
					CoupleSet.setItemState(EquipItemManager.ItemState.Equip);
				} else { //buy but unequipped
					CoupleSet.setItemState(EquipItemManager.ItemState.UnEquipped);
				}
			} else { //not buy
				CoupleSet.setItemState(EquipItemManager.ItemState.Sale);
			}
			// Ends every other shop that is currently active, so only this one stays open.
			for(int i=0; i<otherShops.Length; i++) {
				if(otherShops[i].activeSelf) {
					otherShops[i].GetComponent<BCLayer>().EndLayer();
				}
			}

			// Removing first keeps the layer from being listed twice before it is queued again.
			if(myroom.ContainsLayer(this)) {
				myroom.RemoveLayer(this);
			}
			myroom.AddWaitLayer(this);
		}

	} // setCoupleShopPage


	public void CoupleItemBuy(int idx, string ID) {
		// The share popup is opened first and then captured from nowpop, so the buy popup's
		// callbacks can queue it or destroy it.
		Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(ID, 0, SetIndex+1, null, null);

		BCLayer pop = Singleton<MasterPopUpManager>.Instance.nowpop;
		Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(CoupleSet, 226, 306, delegate {
			Singleton<ShopManager>.Instance.BuyItem( ID, delegate {

				// Equips right after buying without the particle effect; the flag is set back to
				// true afterward.
				isParticle = false;
				CoupleItemEquip(idx, ID);
				isParticle = true;

				myroom.AddWaitLayer(pop);

				Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen("일러스트가 포함된 스페셜데이트가\n오픈되었습니다.\n지금 확인하러 갈까요?", string.Empty, "확인", "취소", delegate {
					DateManager.page = SetIndex;
					BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Date.ToString());
				});

			});
		}, delegate {
			Destroy(pop.gameObject);
		}, 7f);
	} // BuyButton 

	public void CoupleItemEquip(int idx, string ID) {
		// Page index 0 maps to set 1. Example: SetIndex 2 means set 3; if NowCoupleBoy is 1, the
		// couple slot of entry 1 is set to "0" before NowCoupleBoy becomes 3.
		if(SetIndex + 1 != Singleton<DataTable>.Instance.NowCoupleBoy) {
			Singleton<DataTable>.Instance.CharEquipData[Singleton<DataTable>.Instance.NowCoupleBoy, ShopManager.ITEMTYPE.couple] = "0";
		}
		Singleton<DataTable>.Instance.NowCoupleBoy = SetIndex+1;
		Singleton<ShopManager>.Instance.CoupleEquipItem(0, SetIndex+1, ID, delegate {
			CoupleSet.setItemState(EquipItemManager.ItemState.Equip);
		}, true);
		if(isParticle == true) {
			myroom.LookChangeParticle();
		}
	} // equipbutton

	public void CoupleItemUnEquip(int idx, string ID) {
		// 0 marks that no couple set is current.
		Singleton<DataTable>.Instance.NowCoupleBoy = 0;
		Singleton<ShopManager>.Instance.CoupleUnEquipItem(0, SetIndex+1, ID, delegate {
			CoupleSet.setItemState(EquipItemManager.ItemState.UnEquipped);
		}, true);
	}

	public override void StartLayer() {
		base.StartLayer();

		this.gameObject.SetActive(true);

		anim.PlayInFixedTime("CoupleSet");
		AudioController.Play("e_button");
	}

	public override void EndLayer() {

		// Ends the layer and resets SetIndex only when this layer is in the room's layer list, so
		// repeat calls don't replay the close animation.
		if(myroom.ContainsLayer(this)) {

			base.EndLayer();
			SetIndex = -1;

			anim.PlayInFixedTime("CoupleSetClose");
			AudioController.Play("e_button");
		}
	}

	/// <summary>
	/// Separate from EndLayer, which plays the close animation but does not deactivate the object.
	/// </summary>
	public void Close() {
		this.gameObject.SetActive(false);
	}
}
