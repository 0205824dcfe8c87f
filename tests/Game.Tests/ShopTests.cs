/*
 * Runs the shop from the room with a set gold balance. Buying pays the price, grants the items and
 * wears them; sets and parts replace each other; and a couple look goes with one boy. A short
 * balance leads to the gold shop, while billing, videos and offerwall credits feed the gold.
 * ShopTest reaches single items through Press, and ToRoom sets the balance only after the room's
 * first pop-ups are closed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class ShopTest : GameTest
{
    /// <summary>
    /// Looked up anew on each read, so it follows whichever room is live now.
    /// </summary>
    protected static MyRoomManager Room { get { return Live<MyRoomManager>(); } }

    /// <summary>
    /// Index 0 is the heroine and the boys follow, as the couple tests show with boy 2; "0" marks
    /// an empty slot.
    /// </summary>
    protected static string Worn(int ch, ShopManager.ITEMTYPE type)
    {
        return Data.CharEquipData[ch, type];
    }

    protected static void ToRoom(int gold)
    {
        ToMyRoom();
        // The day's rewards and the package offers.
        CloseAll();
        // Set after CloseAll, so rewards from the closed pop-ups don't change the balance a test
        // starts from.
        Data.Gold = gold;
    }

    protected static void Press(EquipItemManager item, string button)
    {
        // SendMessage on the item's own GameObject picks one of several items, where Tap names
        // only a type.
        item.gameObject.SendMessage(button);
        GameHost.Settle();
    }

    protected static void BuyOk(EquipItemManager item)
    {
        // Buy, then OK on the question, then the end of its close animation.
        Press(item, "BuyBtnClicked");
        Tap("ItemBuyPopUp", "okBtnClick");
        Tap("ItemBuyPopUp", "OnCloseAniEnd");
    }
}

public class ShopTests : ShopTest
{
    [Fact]
    public void Buying_the_heroine_set_pays_its_price_wears_its_parts_and_queues_the_share_card_and_notice()
    {
        ToRoom(1000);
        Tap("HeroineShop", "setNormalShopPage", "0");
        BuyOk(Live<HeroineShop>().setItem);

        // 1000 - 400: the set costs 600, which the short-of-gold test misses by one with 599.
        Assert.Equal(400, Data.Gold);
        Assert.All(new[] { "101001", "101002", "101003", "101004", "101005" }, id => Assert.True(Data.ItemBuyList.ContainsItem(id)));
        Assert.Equal("101001", Worn(0, ShopManager.ITEMTYPE.face));
        Assert.Equal("101005", Worn(0, ShopManager.ITEMTYPE.top));
        Assert.Equal(110, Singleton<ShopManager>.Instance.HeroineCharisma);
        Assert.Equal(EquipItemManager.ItemState.Equip, Live<HeroineShop>().setItem.State);
        // The share card is searched among inactive children too and must be one of the room's
        // layers.
        Assert.Contains(PopUps.GetComponentsInChildren<LookChangeSharePopUp>(true), c => c.itemName.text == "교복 세트" && Room.ContainsLayer(c));
        Assert.Equal("매력도 +110", PopUps.GetComponentsInChildren<NoticePopUp>(true).Single().ment.mentLabel.text);
    }

    [Fact]
    public void Wearing_a_set_takes_off_the_parts_and_a_part_takes_off_the_set()
    {
        ToRoom(0);
        foreach (string id in new[] { "101001", "101002", "101003", "101004", "101005", "101016" })
        {
            Data.ItemBuyList.addItem(id);
        }
        Tap("HeroineShop", "setNormalShopPage", "0");
        Press(Live<HeroineShop>().setItem, "EquipBtnClicked");
        Assert.Equal("101003", Worn(0, ShopManager.ITEMTYPE.hair));

        Tap("SpecialShop", "setSpecialShopPage", "0");
        Press(Live<SpecialShop>().SpecialSet, "EquipBtnClicked");
        // The special set 101016 takes the set slot and empties the face and top slots.
        Assert.Equal("101016", Worn(0, ShopManager.ITEMTYPE.set));
        Assert.Equal("0", Worn(0, ShopManager.ITEMTYPE.face));
        Assert.Equal("0", Worn(0, ShopManager.ITEMTYPE.top));

        Tap("HeroineShop", "setNormalShopPage", "0");
        Press(Live<HeroineShop>().partItems[1], "EquipBtnClicked");
        Assert.Equal("101002", Worn(0, ShopManager.ITEMTYPE.acc));
        // A single part, the accessory 101002, empties the set slot, and the normal set shows as
        // unequipped.
        Assert.Equal("0", Worn(0, ShopManager.ITEMTYPE.set));
        Assert.Equal(EquipItemManager.ItemState.UnEquipped, Live<HeroineShop>().setItem.State);
    }

    [Fact]
    public void Buying_a_couple_look_wears_it_with_the_boy_and_OK_opens_the_special_date()
    {
        ToRoom(1000);
        Tap("CoupleShop", "setCoupleShopPage", "1");
        BuyOk(Live<CoupleShop>().CoupleSet);

        // The couple look on page 1 costs 300 (1000 to 700) and pairs the heroine with boy 2, both
        // wearing 303001.
        Assert.Equal(700, Data.Gold);
        Assert.True(Data.ItemBuyList.ContainsItem("303001"));
        Assert.Equal(2, Data.NowCoupleBoy);
        Assert.Equal("303001", Worn(0, ShopManager.ITEMTYPE.couple));
        Assert.Equal("303001", Worn(2, ShopManager.ITEMTYPE.couple));
        // OK on the question that follows opens the Date scene over the room, at page 1.
        Tap("OkCancelPopUp", "Ok");
        Tap("OkCancelPopUp", "OnCloseAniEnd");
        Assert.Equal("Main > MyRoom > Date", Scenes);
        Assert.Equal(1, DateManager.page);
    }

    [Fact]
    public void The_couple_look_goes_with_one_boy_and_comes_off_both_when_the_heroine_changes()
    {
        ToRoom(0);
        foreach (string id in new[] { "302001", "303001", "101001" })
        {
            Data.ItemBuyList.addItem(id);
        }
        Tap("CoupleShop", "setCoupleShopPage", "0");
        Press(Live<CoupleShop>().CoupleSet, "EquipBtnClicked");
        Tap("CoupleShop", "setCoupleShopPage", "1");
        // Page 0's look went with boy 1; page 1's moves the couple to boy 2 and clears boy 1's
        // slot.
        Press(Live<CoupleShop>().CoupleSet, "EquipBtnClicked");
        Assert.Equal(2, Data.NowCoupleBoy);
        Assert.Equal("0", Worn(1, ShopManager.ITEMTYPE.couple));
        Assert.Equal("303001", Worn(0, ShopManager.ITEMTYPE.couple));

        Tap("HeroineShop", "setNormalShopPage", "0");
        // A heroine part takes the couple look off both her and boy 2, and NowCoupleBoy falls to
        // 0.
        Press(Live<HeroineShop>().partItems[0], "EquipBtnClicked");
        Assert.Equal(0, Data.NowCoupleBoy);
        Assert.Equal("0", Worn(0, ShopManager.ITEMTYPE.couple));
        Assert.Equal("0", Worn(2, ShopManager.ITEMTYPE.couple));
    }

    [Fact]
    public void The_special_shop_buy_button_shows_the_package_offer_over_the_shop()
    {
        ToRoom(0);
        Tap("SpecialShop", "setSpecialShopPage", "0");
        Press(Live<SpecialShop>().SpecialSet, "BuyBtnClicked");
        Assert.Equal("SpecialShop, PackagePopUp", Layers);
    }

    [Fact]
    public void A_package_purchase_answers_unpaid_grants_nothing_and_saves_dont_show()
    {
        ToRoom(500);
        Tap("MyRoomManager", "packagePageOpen");
        Assert.Equal("PackagePopUp", Layers);
        // The don't-show box is saved as pkg_1 even though billing answers unpaid; nothing is
        // granted and the package button stays.
        Tap("PackagePopUp", "setCheckbox", "true");
        Tap("PackagePopUp", "buyBtnClick");

        Assert.Contains("Day7InappManager.InappPurchase package_9999: unpaid", Engine.Log);
        Assert.False(Data.ItemBuyList.ContainsItem("101016"));
        Assert.Equal(500, Data.Gold);
        Assert.True(Data.IsPackageCheck.ContainsItem("pkg_1"));
        Assert.True(Room.packageBtn.activeSelf);
    }

    [Fact]
    public void A_package_purchase_success_grants_its_items_wears_the_set_and_hides_its_button()
    {
        ToRoom(0);
        // Back in the room from the album: no offer opens on this visit.
        Tap("MyRoomManager", "GoRecordBtnClicked");
        Tap("baseManager", "backPress");
        // A raised success grants the product's 1000 cash on a 0 balance and the package's items,
        // wears set 101016, and swaps packageBtn for packageBtn2.
        Day7InappManager.RaisePurchaseSucceeded(new Day7InappManager.Product { product_id = "package_9999", product_give_cash = 1000 });
        GameHost.Settle();

        Assert.Equal(1000, Data.Gold);
        Assert.All(new[] { "101016", "302001", "306001", "402001", "406001" }, id => Assert.True(Data.ItemBuyList.ContainsItem(id)));
        Assert.Equal("101016", Worn(0, ShopManager.ITEMTYPE.set));
        Assert.False(Room.packageBtn.activeSelf);
        Assert.True(Room.packageBtn2.activeSelf);
        Assert.Contains(PopUps.GetComponentsInChildren<NoticePopUp>(true), n => n.ment.mentLabel.text == "+1000 골드");
    }
}

public class ShopGoldTests : ShopTest
{
    /// <summary>
    /// Texts of every notice, inactive ones too, in hierarchy order.
    /// </summary>
    static string[] Notices { get { return PopUps.GetComponentsInChildren<NoticePopUp>(true).Select(n => n.ment.mentLabel.text).ToArray(); } }

    [Fact]
    public void Paying_exactly_the_balance_buys_the_item_and_the_gold_bar_shows_the_rest()
    {
        ToRoom(100);
        Tap("HeroineShop", "setNormalShopPage", "0");
        // Part 0 costs 100, so a balance of 100 leaves exactly 0, and the gold bar's label shows
        // it.
        BuyOk(Live<HeroineShop>().partItems[0]);

        Assert.Equal(0, Data.Gold);
        Assert.Equal("0", PopUps.GoldBar.GetComponent<GoldBar>().GoldLabel.text);
        Assert.True(Data.ItemBuyList.ContainsItem("101001"));
        Assert.Equal("101001", Worn(0, ShopManager.ITEMTYPE.face));
    }

    [Fact]
    public void Short_of_gold_buys_nothing_and_OK_opens_the_gold_shop()
    {
        ToRoom(599);
        Tap("HeroineShop", "setNormalShopPage", "0");
        // 599 is one short of the set's 600, so OkCancelPopUp opens instead of the purchase.
        BuyOk(Live<HeroineShop>().setItem);

        Assert.Equal("HeroineShop, OkCancelPopUp", Layers);
        Assert.Equal(599, Data.Gold);
        Assert.False(Data.ItemBuyList.ContainsItem("101001"));
        Tap("OkCancelPopUp", "Ok");
        Tap("OkCancelPopUp", "OnCloseAniEnd");
        Assert.Equal("HeroineShop, GoldChargePopUp", Layers);
    }

    [Fact]
    public void Gold_products_ask_billing_which_answers_unpaid_and_the_free_tab_opens_the_offerwalls()
    {
        ToRoom(50);
        Tap("GoldBar", "chargeBtnClick");
        // Product 0 is asked for as gold_1100, billing answers unpaid, and the balance stays 50.
        Tap("GoldChargePopUp", "goldBtnClick", "0");
        Assert.Contains("Day7InappManager.InappPurchase gold_1100: unpaid", Engine.Log);
        Assert.Equal(50, Data.Gold);

        Tap("GoldChargePopUp", "tabBtnClick", "1");
        Assert.True(Live<GoldChargePopUp>().freePanel.activeSelf);
        // FreeCharge1 to 4 open the four offerwalls, each checked by its log line below; none of
        // them pays here.
        for (int i = 1; i <= 4; i++)
        {
            Tap("GoldChargePopUp", "FreeCharge" + i);
        }
        Assert.Contains("TnkAd.showAdList", Engine.Log);
        Assert.Contains(Engine.Log, l => l.StartsWith("Tapjoy.ShowContent"));
        Assert.Contains("Adpopcorn.openOfferwall", Engine.Log);
        Assert.Contains(Engine.Log, l => l.StartsWith("Nas.open"));
        Assert.Equal(50, Data.Gold);
    }

    [Fact]
    public void A_watched_video_gives_60_gold_with_a_notice_and_counts_up_to_five()
    {
        ToRoom(0);
        // At 4 of 5, two watched videos pay 60 each, 120 in all, while the count stops at 5 and
        // the label reads 5/5.
        Data.VideoCount = 4;
        Tap("GoldBar", "chargeBtnClick");
        for (int i = 0; i < 2; i++)
        {
            // The first video closes offline, so the next one's load fails until the tap asks again.
            Engine.Offline = i == 0;
            Tap("GoldChargePopUp", "videoBtnClick");
            Engine.Run(1.5f);
        }

        Assert.Equal(120, Data.Gold);
        Assert.Equal(5, Data.VideoCount);
        Assert.Equal("5/5", Live<GoldChargePopUp>().videoCountLabel.text);
        Assert.Equal(new[] { "+60 골드", "+60 골드" }, Notices);
    }

    [Fact]
    public void Offerwall_points_credited_give_gold_and_a_notice_once()
    {
        ToRoom(0);
        // Credits of 10, 20, 30 and 40 wait in the four plugins, 100 in all.
        TnkAd.Plugin.Credit(10);
        Nas.Plugin.Credit(20);
        TapjoyUnity.Tapjoy.Credit(30);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.Credit(40);
        Tap("GoldBar", "chargeBtnClick");
        for (int n = 0; n < 2; n++)
        {
            // Back from the TNK wall, then the other walls close at once.
            Tap("TnkHandler", "OnApplicationPause", "false");
            Tap("GoldChargePopUp", "FreeCharge2");
            Tap("GoldChargePopUp", "FreeCharge3");
            Tap("GoldChargePopUp", "FreeCharge4");
        }

        // Each credit is paid once: the second round adds nothing to the 100. The notices follow
        // the order in which the walls closed: TNK's 10, then FreeCharge2, 3 and 4 with 30, 40 and
        // 20.
        Assert.Equal(100, Data.Gold);
        Assert.Equal(new[] { "+10 골드", "+30 골드", "+40 골드", "+20 골드" }, Notices);
    }
}
