/*
 * Builds one set-item shop page and keeps its buttons in step with ownership. setNormalShopPage
 * fills the part rows and one whole-set row from ShopManager data, then registers this layer as a
 * wait layer on the room. Each row's buy, equip and unequip callbacks come back here. Part actions
 * go through ShopManager, and setItemCheck recomputes the set row from the bought and equipped
 * parts. Set actions repeat the part action for every row, and the isParticle flag stops those
 * nested part calls from spawning their own look-change particle.
 */
using UnityEngine;

public class HeroineShop : BCLayer {

    public MyRoomManager myroom;

	public UILabel tagLabel;
	public EquipItemManager setItem;
    public UILabel origPrice;
	public EquipItemManager[] partItems;
    public GameObject[] otherShops;
	public Animator anim;
    public UILabel detail;

    /// <summary>
    /// Holds the row for the current page; partItemID holds its part IDs in row order, so
    /// partItemID[i] belongs to partItems[i].
    /// </summary>
    private ShopManager.HeroineSet setInfo;
    private string[] partItemID;
    /// <summary>
    /// -1 means no page is built yet; EndLayer resets it to -1, so reopening the same page rebuilds
    /// it.
    /// </summary>
    private int SetIndex = -1;
    /// <summary>
    /// When false, partItemEquip skips the room particle; callers clear it around nested or
    /// post-purchase equips and set it back to true.
    /// </summary>
    private bool isParticle = true;

    public void setNormalShopPage(int PageIdx)
    {
        // The page is rebuilt only when the index changes; the button sound at the end plays
        // either way.
        if (SetIndex != PageIdx)
        {
            SetIndex = PageIdx;
            setInfo = Singleton<ShopManager>.Instance.NormalSetInfo[PageIdx];
            partItemID = setInfo.getIdArray();
            int origPriceInt = 0;
            int charTotal = 0;
            for (int i = 0; i < partItems.Length; i++)
            {
                ItemMetaData item = Singleton<ShopManager>.Instance.getShopItemData[partItemID[i]];
                partItems[i].SetItem("매력 +" + item.charisma, int.Parse(item.price), item.iconImg, item.ID, i);
                origPriceInt += int.Parse(item.price);
                charTotal += item.charisma;
                partItems[i].OnBuyBtnClick = partItemBuy;
                partItems[i].OnEquipBtnClick = partItemEquip;
                partItems[i].OnUnEquipBtnClick = partItemUnEquip;

                // Row state: not bought gives Sale, bought and found in CharEquipData under index
                // 0 gives Equip, and bought only gives UnEquipped.
                if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(partItemID[i]))
                {
                    if (Singleton<DataTable>.Instance.CharEquipData.containsItem(0, partItemID[i]))
                    {
                        partItems[i].setItemState(EquipItemManager.ItemState.Equip);
                    }
                    else
                    {
                        partItems[i].setItemState(EquipItemManager.ItemState.UnEquipped);
                    }
                }
                else
                {
                    partItems[i].setItemState(EquipItemManager.ItemState.Sale);
                }
            }
            tagLabel.text = setInfo.name;
            this.detail.text = setInfo.detail;
            // Shows the sum of the part prices beside the set price; parts at 100, 150 and 200
            // show 450.
            origPrice.text = origPriceInt.ToString();
            // The set icon name is 1-based, so page 0 uses "set_1"; the set row gets an empty item
            // ID and index 0.
            setItem.SetItem("매력 +" + charTotal, int.Parse(setInfo.price), "set_" + (PageIdx + 1), string.Empty, 0);
            setItem.OnBuyBtnClick = setItemBuy;
            setItem.OnEquipBtnClick = setItemEquip;
            setItem.OnUnEquipBtnClick = setItemUnEquip;
            setItemCheck();

            // Ends every other shop layer that is still active before this one is queued.
            for (int i = 0; i < otherShops.Length; i++)
            {
                if (otherShops[i].activeSelf)
                {
                    otherShops[i].GetComponent<BCLayer>().EndLayer();
                }
            }

            // Removing first keeps the room from holding this layer twice.
            if (myroom.ContainsLayer(this))
            {
                myroom.RemoveLayer(this);
            }
            myroom.AddWaitLayer(this);
        }
        AudioController.Play("e_button");
    }
    /// <summary>
    /// Derives the set row from its parts. With three parts: 0 bought gives Sale, 1 or 2 bought
    /// gives NotSale, all bought but only 2 equipped gives UnEquipped, and all equipped gives
    /// Equip. partItemID needs an entry for every row.
    /// </summary>
    private void setItemCheck()
    {
        int buyCount = 0;
        int equipCount = 0;
        for (int i = 0; i < partItems.Length; i++)
        {
            if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(partItemID[i]))
            {
                buyCount++;
                if (Singleton<DataTable>.Instance.CharEquipData.containsItem(0, partItemID[i]))
                {
                    equipCount++;
                }
            }
        }

        if (buyCount < 1)
        {
            setItem.setItemState(EquipItemManager.ItemState.Sale);
        }
        else if (buyCount < partItems.Length)
        {
            setItem.setItemState(EquipItemManager.ItemState.NotSale);
        }
        else if (equipCount < partItems.Length)
        {
            setItem.setItemState(EquipItemManager.ItemState.UnEquipped);
        }
        else
        {
            setItem.setItemState(EquipItemManager.ItemState.Equip);
        }
    }
    public void setItemBuy(int idx, string ID)
    {
        // SetIndex picks the purchase ID for the set; the array has three entries, one each for
        // pages 0 to 2.
        string[] ids = { "111015", "111016", "111017" };

        ItemMetaData meta = new ItemMetaData();
        meta.ID = ids[SetIndex];
        meta.name = setInfo.name;
        // The charisma shown after purchase is the sum over the parts, not a value taken from
        // setInfo.
        meta.charisma = 0;
        for (int i = 0; i < partItemID.Length; i++) {
            meta.charisma += Singleton<ShopManager>.Instance.getShopItemData[partItemID[i]].charisma;
        }
        
        Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(meta, 0);
        // Captures the popup opened above, so the confirm callback can re-add it as a wait layer
        // and the cancel callback can destroy it.
        BCLayer pop = Singleton<MasterPopUpManager>.Instance.nowpop;

        Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(setItem, delegate ()
        {
            GoldManager.loseGold(int.Parse(setInfo.price), delegate () {
                for (int i = 0; i < partItemID.Length; i++) {
                    Singleton<ShopManager>.Instance.BuyComplete(partItemID[i]);
                }
                // Turns the particle off, so the equip right after purchase spawns none.
                isParticle = false;
                setItemEquip(idx, ID);
                isParticle = true;
                myroom.AddWaitLayer(pop);
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("매력도 +" + meta.charisma);
                Day7OfferwallAds.Instance.SendRetention(setInfo.name);
            });
        }, delegate () {
            Destroy(pop.gameObject);
        }, -16f);
    }
    public void setItemEquip(int idx, string ID)
    {
        // Spawns one particle for the whole set, then suppresses the particle each partItemEquip
        // call would add.
        if (isParticle)
        {
            myroom.LookChangeParticle();
        }
        isParticle = false;
    	for (int i = 0; i < partItems.Length; i++) {
    		partItemEquip(i,partItems[i].ItemID);  
    	}
        isParticle = true;
        setItem.setItemState(EquipItemManager.ItemState.Equip);
        AudioController.Play("e_button");
    }
    public void setItemUnEquip(int idx, string ID)
    {
    	for (int i = 0; i < partItems.Length; i++) {
    		partItemUnEquip(i,partItems[i].ItemID);  
    	}
    	setItem.setItemState(EquipItemManager.ItemState.UnEquipped);
        AudioController.Play("e_button");
    }
    public void partItemBuy(int idx, string ID)
    {
        Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(ID, 0);
        BCLayer pop = Singleton<MasterPopUpManager>.Instance.nowpop;
        Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(partItems[idx], delegate ()
        {
            Singleton<ShopManager>.Instance.BuyItem(ID, delegate () {
                isParticle = false;
                partItemEquip(idx, ID);
                isParticle = true;
                myroom.AddWaitLayer(pop);
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("매력도 +" + Singleton<ShopManager>.Instance.getShopItemData[ID].charisma);
            });
        }, delegate () {
            Destroy(pop.gameObject);
        }, 0f);
        AudioController.Play("e_button");
    }
    public void partItemEquip(int idx, string ID)
    {
        // Row and set state change only in ShopManager's callback, while the particle and sound
        // below run right away.
        Singleton<ShopManager>.Instance.EquipItem(0, ID, delegate () {
            partItems[idx].setItemState(EquipItemManager.ItemState.Equip);
            setItemCheck();
        }, true);
        if (isParticle)
        {
            myroom.LookChangeParticle();
        }
        AudioController.Play("e_button");
    }
    public void partItemUnEquip(int idx, string ID)
    {
        Singleton<ShopManager>.Instance.UnEquipItem(0, ID, delegate () {
            partItems[idx].setItemState(EquipItemManager.ItemState.UnEquipped);
            setItemCheck();
        }, true);
        AudioController.Play("e_button");
    }

    public override void StartLayer()
    {
        base.StartLayer();
        // The object is activated before the animation plays because an Animator on an inactive
        // GameObject does not play.
        this.gameObject.SetActive(true);
        anim.PlayInFixedTime("HeroineShop");
        AudioController.Play("e_button");
    }

    public override void EndLayer()
    {
        if (myroom.ContainsLayer(this))
        {
            base.EndLayer();
            // Resetting the index makes the next setNormalShopPage call rebuild, even for the same
            // page.
            SetIndex = -1;
            anim.PlayInFixedTime("HeroineShopClose");
            AudioController.Play("e_button");
        }
    }
    /// <summary>
    /// Only deactivates the object; EndLayer starts the close animation but does not hide it.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
