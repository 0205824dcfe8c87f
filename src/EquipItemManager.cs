/*
 * Drives one shop item slot: it fills the name, price and icon, keeps a button state, and forwards
 * button clicks to callbacks the caller assigns, passing the slot index and item ID. Callers fill
 * it with one of the SetItem overloads, assign the three callbacks, then call setItemState.
 * OnEnable applies State again, so the button matches after the object is reactivated. The price
 * is kept as a string and parsed when it is read.
 */
using UnityEngine;
using System;

public class EquipItemManager : MonoBehaviour {
	public delegate void SendEvent(int idx, string ID);
	public bool IsDisableIconOnNotSale;
	private int itemIdx;
	public enum ItemState { Sale, UnEquipped, Equip, NotSale }
	public ItemState State;
	public UILabel ItemNameLabel;
	public UILabel ItemPriceLabel;
	public UISprite ItemSprite;
	public UI2DSprite Item2DSprite;
	public ItemButtonManager Button;
	public SendEvent OnBuyBtnClick = null;
	public SendEvent OnEquipBtnClick = null;
	public SendEvent OnUnEquipBtnClick = null;
	private string ID = string.Empty;
	private string price = "0";

	public string resPath = string.Empty;

	public string ItemID { get { return ID; } }
	/// <summary>
	/// Int32.Parse throws if the stored string is not an integer; the field starts as "0".
	/// </summary>
	public int ItemPrice { get { return Int32.Parse(price); } }
	public void SetItem(string itemName, int price, string spriteName, string ID, int itemIndex = 0) {
		this.ID = ID;
		this.itemIdx = itemIndex;
		ItemNameLabel.text = itemName;
		this.price = price.ToString();
		ItemPriceLabel.text = price.ToString();
		ItemSprite.spriteName = spriteName;
		ItemSprite.MakePixelPerfect();
		// Clears any 2D sprite left from an earlier fill, so only the atlas icon shows.
		if(Item2DSprite != null) {
			Item2DSprite.sprite2D = null;
		}
	}

	public void SetItem(string itemName, int price, Sprite sprite2D, string ID, int itemIndex = 0) {
		this.ID = ID;
		this.itemIdx = itemIndex;
		ItemNameLabel.text = itemName;
		this.price = price.ToString();
		ItemPriceLabel.text = price.ToString();		
		Item2DSprite.sprite2D = sprite2D;
		Item2DSprite.MakePixelPerfect();

		// Hides the atlas icon so it doesn't show alongside the 2D sprite.
		if(ItemSprite != null) {
			ItemSprite.gameObject.SetActive(false);
		}

	}

	public void SetItem(ItemMetaData item, int itemIndex = 0) {
		this.itemIdx = itemIndex;
		ID = item.ID;
		ItemNameLabel.text = item.name;
		price = item.price;
		ItemPriceLabel.text = item.price.ToString();

		// The atlas sprite is preferred. The 2D sprite is loaded from Resources at resPath plus
		// the icon name only when there is no atlas sprite, so resPath must be set before this
		// call.
		if(ItemSprite != null) {
			ItemSprite.spriteName = item.iconImg;
			ItemSprite.MakePixelPerfect();
		} else if(Item2DSprite != null) {
			Item2DSprite.sprite2D = Resources.Load<Sprite>(resPath + item.iconImg);
			Item2DSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Each click handler calls its callback only if one is assigned, but always plays the button
	/// sound.
	/// </summary>
	public void BuyBtnClicked() {
		if(OnBuyBtnClick != null) {
			Debug.Log(ID);
			OnBuyBtnClick(itemIdx, ID);
		}
		AudioController.Play("e_button");
	}
	
	public void EquipBtnClicked() {
		if(OnEquipBtnClick != null) {
			OnEquipBtnClick(itemIdx, ID);
		}
		AudioController.Play("e_button");
	}
	
	public void UnEquipBtnClicked() {
		if(OnUnEquipBtnClick != null) {
			OnUnEquipBtnClick(itemIdx, ID);
		}
		AudioController.Play("e_button");
	}
	
	public void setItemState(ItemState state) {
		State = state;
		Button.setBtnState(state);
		// When this is enabled, the icons of a NotSale item are dimmed to alpha 0.39, and every
		// other state restores full alpha.
		if(IsDisableIconOnNotSale == true) {
			bool isNotSale = state == ItemState.NotSale;
			if(ItemSprite != null) {
				ItemSprite.alpha = !isNotSale ? 1f : 0.39f;
			}

			if(Item2DSprite != null) {
				Item2DSprite.alpha = !isNotSale ? 1f : 0.39f;
			}
		}
	}

	/// <summary>
	/// Applies the stored State to the button and the icon alpha each time the object is enabled.
	/// </summary>
	void OnEnable() {
		setItemState(State);
	}

}
