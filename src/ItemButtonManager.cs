/*
 * Shows the one button that matches an item state (buy, equip, unequip or not-for-sale) and hides
 * the other three.
 */
using UnityEngine;

public class ItemButtonManager : MonoBehaviour {

    public GameObject buyBtn;
    public GameObject EquipBtn;
    public GameObject UnEquipBtn;
    /// <summary>
    /// Optional: every branch null-checks it, so rows without this button still work, and in the
    /// NotSale state those rows show no button at all.
    /// </summary>
    public GameObject NotSaleBtn;

    public void setBtnState(EquipItemManager.ItemState state)
    {
        // A value outside these four cases leaves all buttons as they were.
        switch (state) {
            case EquipItemManager.ItemState.Sale:
                buyBtn.SetActive(true);
                EquipBtn.SetActive(false);
                UnEquipBtn.SetActive(false);
                if (NotSaleBtn != null)
                {
                    NotSaleBtn.SetActive(false);
                }
                break;
            case EquipItemManager.ItemState.UnEquipped:
                EquipBtn.SetActive(true);
                buyBtn.SetActive(false);
                UnEquipBtn.SetActive(false);
                if (NotSaleBtn != null)
                {
                    NotSaleBtn.SetActive(false);
                }
                break;
            case EquipItemManager.ItemState.Equip:
                UnEquipBtn.SetActive(true);
                buyBtn.SetActive(false);
                EquipBtn.SetActive(false);
                if (NotSaleBtn != null)
                {
                    NotSaleBtn.SetActive(false);
                }
                break;
            case EquipItemManager.ItemState.NotSale:
                if (NotSaleBtn != null)
                {
                    NotSaleBtn.SetActive(true);
                }
                buyBtn.SetActive(false);
                EquipBtn.SetActive(false);
                UnEquipBtn.SetActive(false);
                break;
        }
    }
}
