/*
 * Manages the special set shop, a MyRoom layer that shows one set item per page.
 * setSpecialShopPage loads the set data and binds the buy, equip and unequip handlers on
 * SpecialSet. It also picks the item state from purchase and equip data, closes any other open
 * shop and queues this layer on myroom. While the layer is enabled, it listens to Day7InappManager
 * purchase events. The "package_9999" product sets the item to equipped, and every purchase is
 * reported to Day7OfferwallAds. EndLayer resets SetIndex to -1 so the same page can open again.
 */
using UnityEngine;

public class SpecialShop : BCLayer 
{
    public MyRoomManager myroom;
    public EquipItemManager SpecialSet;
    public GameObject[] otherShops;
    public Animator anim;
    private ShopManager.SpecialSetItem SpecialSetInfo = new ShopManager.SpecialSetItem();
    /// <summary>
    /// -1 means no page is shown, so the first call passes the page check for any index.
    /// </summary>
    private int SetIndex = -1;
    private bool isParticle = true;


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means purchases are handled only while the
    /// shop is enabled.
    /// </summary>
    void OnEnable()
    {
        Day7InappManager.PurchaseSucceedEvent += OnPurchase;
    }
    
    void OnDisable()
    {
        Day7InappManager.PurchaseSucceedEvent -= OnPurchase;
    }
    
    void OnPurchase(Day7InappManager.Product product)
    {
        if (product.product_id == "package_9999")
        {
            SpecialSet.setItemState(EquipItemManager.ItemState.Equip);
        }

        Day7OfferwallAds.Instance.SendBuy(product.product_idx.ToString(), product.product_id, string.Empty, product.product_cost);
    }
    /// <summary>
    /// Repeating the current page does nothing. States: not bought gives Sale; bought and equipped
    /// on character 0 gives Equip; bought but not equipped gives UnEquipped.
    /// </summary>
    public void setSpecialShopPage(int PageIdx)
    {
        if (SetIndex != PageIdx)
        {
            SetIndex = PageIdx;

            SpecialSetInfo = Singleton<ShopManager>.Instance.SpecialSetInfo[PageIdx];

            Sprite textTitle = Resources.Load<Sprite>("Shop/s_date_set" + (PageIdx + 1));

            SpecialSet.resPath = "Shop/";
            SpecialSet.SetItem(Singleton<ShopManager>.Instance.getShopItemData[SpecialSetInfo.ID]);
            SpecialSet.OnBuyBtnClick = new EquipItemManager.SendEvent(SpecialItemBuy);
            SpecialSet.OnEquipBtnClick = new EquipItemManager.SendEvent(SpecialItemEquip);
            SpecialSet.OnUnEquipBtnClick = new EquipItemManager.SendEvent(SpecialItemUnEquip);

            if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(SpecialSetInfo.ID))
            {
                if (Singleton<DataTable>.Instance.CharEquipData.containsItem(0, SpecialSetInfo.ID))
                {
                    SpecialSet.setItemState(EquipItemManager.ItemState.Equip);
                }
                else
                {
                    SpecialSet.setItemState(EquipItemManager.ItemState.UnEquipped);
                }
            }
            else
            {
                SpecialSet.setItemState(EquipItemManager.ItemState.Sale);
            }

            for (int i = 0; i < otherShops.Length; i++)
            {
                if (otherShops[i].activeSelf)
                {
                    otherShops[i].GetComponent<BCLayer>().EndLayer();
                }
            }

            // The layer is removed before AddWaitLayer so myroom does not hold it twice.
            if (myroom.ContainsLayer(this))
            {
                myroom.RemoveLayer(this);
            }

            myroom.AddWaitLayer(this);
        }
    }

    /// <summary>
    /// Buying opens the package page instead of buying directly; the state then changes through
    /// OnPurchase.
    /// </summary>
    public void SpecialItemBuy(int idx, string ID)
    {
        myroom.packagePageOpen();
    }

    /// <summary>
    /// The Equip state is set in the EquipItem callback, but the particle plays at once; isParticle
    /// keeps its initial true in this class.
    /// </summary>
    public void SpecialItemEquip(int idx, string ID)
    {

        Singleton<ShopManager>.Instance.EquipItem(0, ID, () =>
        {
            SpecialSet.setItemState(EquipItemManager.ItemState.Equip);
        },true);

        if (isParticle)
        {

            myroom.LookChangeParticle();
        
        }
    }

    public void SpecialItemUnEquip(int idx, string ID)
    {
        Singleton<ShopManager>.Instance.UnEquipItem(0, ID, () =>
        {
            SpecialSet.setItemState(EquipItemManager.ItemState.UnEquipped);
        },true);
    }

    public override void StartLayer()
    {
        base.StartLayer();

        this.gameObject.SetActive(true);
        anim.PlayInFixedTime("CoupleSet");

        AudioController.Play("e_button");
    }

    /// <summary>
    /// Acts only while myroom still holds this layer, so repeated calls do not replay the close
    /// animation or sound.
    /// </summary>
    public override void EndLayer()
    {
        if (myroom.ContainsLayer(this))
        {
            base.EndLayer();
            SetIndex = -1;
            anim.PlayInFixedTime("CoupleSetClose");

            AudioController.Play("e_button");
        }
    }

    /// <summary>
    /// Only deactivates; the close animation and the SetIndex reset happen in EndLayer.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
