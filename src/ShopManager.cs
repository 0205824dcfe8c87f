/*
 * Holds the shop catalogue and applies purchases and equipment to characters. Awake loads the set
 * lists and item metadata from XML resources under Shop/, indexes the metadata by item ID, and
 * derives the starting charisma from items already owned. Buying deducts gold, then records the
 * item and raises charisma. Equipping writes the chosen item ID into the saved per-character slot
 * table and swaps the matching body-part image on every Character registered for that index. The
 * item methods all read ShopItemData, so they must not run before Awake has filled it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// Values are parsed by name from each item's bodyPart text and are also used as slot indices 0
    /// to 6 in CharEquipData. Loops over all values rely on them running contiguously from zero.
    /// </summary>
    public enum ITEMTYPE
    {
        face = 0,
        acc = 1,
        hair = 2,
        bottom = 3,
        top = 4,
        set = 5,
        couple = 6
    }

    /// <summary>
    /// One normal outfit set of exactly five item IDs, which getIdArray returns in ID1 to ID5 order
    /// for summing charisma.
    /// </summary>
    public class HeroineSet
    {
        public string name;

        public string detail;

        public string price;

        public string ID1;

        public string ID2;

        public string ID3;

        public string ID4;

        public string ID5;

        public HeroineSet()
        {
        }

        public string[] getIdArray()
        {
            string[] array = new string[5];
            array[0] = this.ID1;
            array[1] = this.ID2;
            array[2] = this.ID3;
            array[3] = this.ID4;
            array[4] = this.ID5;
            return array;
        }
    }

    public class CoupleSetItem
    {
        public string ID;

        public CoupleSetItem()
        {
        }
    }

    public class SpecialSetItem
    {
        public string ID;

        public SpecialSetItem()
        {
        }
    }

    private const string ShopXml = "Shop/";

    /// <summary>
    /// Lookup tables keyed 2 through 6; indexing with any other key throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, string> AnswerItemID = new Dictionary<int, string>
    {
        {
            2,
            "402001"
        },
        {
            3,
            "403001"
        },
        {
            4,
            "404001"
        },
        {
            5,
            "405001"
        },
        {
            6,
            "406001"
        }
    };

    public Dictionary<int, string> costChoiceID = new Dictionary<int, string>
    {
        {
            2,
            "402002"
        },
        {
            3,
            "403002"
        },
        {
            4,
            "404002"
        },
        {
            5,
            "405002"
        },
        {
            6,
            "406002"
        }
    };

    public HeroineCharacter Heroine;

    /// <summary>
    /// One list per character index 0 to 5, created in Awake. When equipping, index 0 uses
    /// equipImg_w images and indices 1 to 5 use equipImg_m images.
    /// </summary>
    public List<Character>[] mainCharacters = new List<Character>[6];

    public List<ShopManager.HeroineSet> NormalSetInfo = new List<ShopManager.HeroineSet>();

    public List<ShopManager.CoupleSetItem> CoupleSetInfo = new List<ShopManager.CoupleSetItem>();

    public List<ShopManager.SpecialSetItem> SpecialSetInfo = new List<ShopManager.SpecialSetItem>();

    private Dictionary<string, ItemMetaData> ShopItemData = new Dictionary<string, ItemMetaData>();

    public readonly int totalCharisma = 450;

    private int heroineCharisma;

    /// <summary>
    /// Always returns the singleton instance's dictionary, which need not be this object's.
    /// </summary>
    public Dictionary<string, ItemMetaData> getShopItemData
    {
        get
        {
            return Singleton<ShopManager>.Instance.ShopItemData;
        }
    }

    public static event Action<int> OnHeroineCharismaChange;

    /// <summary>
    /// Reads are capped at totalCharisma but the stored value is not. After setting 470 the getter
    /// returns 450, while listeners receive 470. The setter raises the event on every assignment,
    /// even when the value is unchanged.
    /// </summary>
    public int HeroineCharisma
    {
        get
        {
            return Mathf.Min(this.heroineCharisma, this.totalCharisma);
        }
        set
        {
            this.heroineCharisma = value;
            if (ShopManager.OnHeroineCharismaChange != null)
            {
                ShopManager.OnHeroineCharismaChange(this.heroineCharisma);
            }
        }
    }

    /// <summary>
    /// Sums the charisma of every owned item from the normal sets (five IDs each) and from the
    /// special sets; couple items are not counted. An owned ID with no metadata entry throws
    /// KeyNotFoundException.
    /// </summary>
    private int CharismaCheck()
    {
        int num = 0;
        for (int i = 0; i < Singleton<ShopManager>.Instance.NormalSetInfo.Count; i++)
        {
            string[] idArray = Singleton<ShopManager>.Instance.NormalSetInfo[i].getIdArray();
            for (int j = 0; j < idArray.Length; j++)
            {
                if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(idArray[j]))
                {
                    num += Singleton<ShopManager>.Instance.ShopItemData[idArray[j]].charisma;
                }
            }
        }
        for (int k = 0; k < this.SpecialSetInfo.Count; k++)
        {
            if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(this.SpecialSetInfo[k].ID))
            {
                num += Singleton<ShopManager>.Instance.ShopItemData[this.SpecialSetInfo[k].ID].charisma;
            }
        }
        return num;
    }

    /// <summary>
    /// An unknown ID only logs an error and never runs callback. The price text goes through
    /// int.Parse, so a non-numeric price throws. Recording the purchase and the caller's callback
    /// both run inside the delegate handed to GoldManager.loseGold.
    /// </summary>
    public void BuyItem(string id, EventDelegate.Callback callback)
    {
        if (Singleton<ShopManager>.Instance.ShopItemData.ContainsKey(id))
        {
            GoldManager.loseGold(int.Parse(Singleton<ShopManager>.Instance.ShopItemData[id].price), delegate
            {
                BuyComplete(id);
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            Debug.LogError("ShopManager BuyItem key error id: " + id);
        }
    }

    public void BuyComplete(string id)
    {
        Debug.Log(id);
        // Only the first purchase of an ID records it, raises charisma and sends the retention
        // event; a repeat purchase changes nothing here.
        if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(id))
        {
            Singleton<DataTable>.Instance.ItemBuyList.addItem(id);
            this.HeroineCharisma += Singleton<ShopManager>.Instance.ShopItemData[id].charisma;
            Day7OfferwallAds.Instance.SendRetention(Singleton<ShopManager>.Instance.ShopItemData[id].name);
        }
    }

    public void EquipItem(int chId, string id, EventDelegate.Callback callback, bool isSave = true)
    {
        if (!Singleton<ShopManager>.Instance.ShopItemData.ContainsKey(id))
        {
            Debug.LogError("ShopManager EquipItem key Error id: " + id);
            return;
        }
        // Enum.Parse matches the bodyPart text against ITEMTYPE names and throws on text that
        // names none of them.
        ShopManager.ITEMTYPE iTEMTYPE = (ShopManager.ITEMTYPE)Enum.Parse(typeof(ShopManager.ITEMTYPE), Singleton<ShopManager>.Instance.ShopItemData[id].bodyPart);
        // With isSave false only the visuals change, which is how characterUpdate reapplies saved
        // slots without rewriting them.
        if (isSave)
        {
            Singleton<DataTable>.Instance.CharEquipData[chId, iTEMTYPE] = id;
            Debug.Log(string.Concat(new object[]
            {
                chId,
                "/",
                iTEMTYPE,
                "/",
                id
            }));
        }
        switch (chId)
        {
            case 0:
                {
                    // An image name of "0" means this character has no image for the item, and an
                    // empty list means there is nothing to draw. Either case skips to the callback
                    // without touching other slots.
                    if (Singleton<ShopManager>.Instance.ShopItemData[id].equipImg_w == "0" || this.mainCharacters[chId].Count <= 0)
                    {
                        break;
                    }
                    // Character 0 keeps sets and separate parts exclusive. A set clears every
                    // other filled slot, couple included, and any other item clears a filled set
                    // slot. These clears pass isSave true, so they are stored even when this call
                    // has isSave false.
                    if (iTEMTYPE == ShopManager.ITEMTYPE.set)
                    {
                        for (int i = 0; i < Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length; i++)
                        {
                            if (i != 5)
                            {
                                string text = Singleton<DataTable>.Instance.CharEquipData[chId, (ShopManager.ITEMTYPE)i];
                                if (text != "0" && text != string.Empty)
                                {
                                    this.UnEquipItem(chId, (ShopManager.ITEMTYPE)i, null, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        string text2 = Singleton<DataTable>.Instance.CharEquipData[chId, ShopManager.ITEMTYPE.set];
                        if (text2 != "0" && text2 != string.Empty)
                        {
                            this.UnEquipItem(chId, ShopManager.ITEMTYPE.set, null, true);
                        }
                    }
                    for (int j = 0; j < this.mainCharacters[chId].Count; j++)
                    {
                        this.mainCharacters[chId][j].setPartByItem(iTEMTYPE, Singleton<ShopManager>.Instance.ShopItemData[id].equipImg_w);
                    }
                    break;
                }
            // Characters 1 to 5 get no set/part conflict handling; only the equipImg_m image is
            // applied.
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                {
                    if (Singleton<ShopManager>.Instance.ShopItemData[id].equipImg_m == "0" || this.mainCharacters[chId].Count <= 0)
                    {
                        break;
                    }
                    for (int k = 0; k < this.mainCharacters[chId].Count; k++)
                    {
                        this.mainCharacters[chId][k].setPartByItem(iTEMTYPE, Singleton<ShopManager>.Instance.ShopItemData[id].equipImg_m);
                    }
                    break;
                }
            // An out-of-range chId logs an error but still falls through to the callback.
            default:
                Debug.LogError("ShopManager EquipItem Error chId: " + chId);
                break;
        }
        if (callback != null)
        {
            callback();
        }
    }

    public void UnEquipItem(int chId, string id, EventDelegate.Callback callback, bool isSave = true)
    {
        if (!Singleton<ShopManager>.Instance.ShopItemData.ContainsKey(id))
        {
            Debug.LogError("ShopManager UnEquipItem key Error id: " + id);
            return;
        }
        ShopManager.ITEMTYPE iTEMTYPE = (ShopManager.ITEMTYPE)Enum.Parse(typeof(ShopManager.ITEMTYPE), Singleton<ShopManager>.Instance.ShopItemData[id].bodyPart);
        this.UnEquipItem(chId, iTEMTYPE, callback, isSave);
    }

    /// <summary>
    /// When saving, writes "0", the empty-slot marker. It then restores the default part on every
    /// registered Character for that index.
    /// </summary>
    private void UnEquipItem(int chId, ShopManager.ITEMTYPE type, EventDelegate.Callback callback, bool isSave = true)
    {
        if (isSave)
        {
            Singleton<DataTable>.Instance.CharEquipData[chId, type] = "0";
        }
        switch (chId)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                {
                    if (this.mainCharacters[chId].Count <= 0)
                    {
                        break;
                    }
                    for (int i = 0; i < this.mainCharacters[chId].Count; i++)
                    {
                        this.mainCharacters[chId][i].setDefaultPart(type);
                    }
                    break;
                }
            default:
                Debug.LogError("ShopManager UnEquipItem Error chId: " + chId);
                break;
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// First clears every slot except couple on both characters, visually only, then equips the
    /// item on each. For character 0, a non-set item also clears a saved set slot, as EquipItem
    /// does.
    /// </summary>
    public void CoupleEquipItem(int chId1, int chId2, string id, EventDelegate.Callback callback, bool isSave = true)
    {
        for (int i = 0; i < Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length; i++)
        {
            if (i != 6)
            {
                this.UnEquipItem(chId1, (ShopManager.ITEMTYPE)i, null, false);
                this.UnEquipItem(chId2, (ShopManager.ITEMTYPE)i, null, false);
            }
        }
        this.EquipItem(chId1, id, null, isSave);
        this.EquipItem(chId2, id, null, isSave);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Clears the item's slot on both characters, resolving the slot from the item's bodyPart.
    /// </summary>
    public void CoupleUnEquipItem(int chId1, int chId2, string id, EventDelegate.Callback callback, bool isSave = true)
    {
        this.UnEquipItem(chId1, id, null, isSave);
        this.UnEquipItem(chId2, id, null, isSave);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Reapplies saved equipment for one index. Slots holding "0" get the default part, except the
    /// couple slot, and other slots go through EquipItem with isSave false. Slots are visited in
    /// enum order, so set (5) is applied after the separate parts.
    /// </summary>
    public void characterUpdate(int chIdx)
    {
        for (int i = 0; i < Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length; i++)
        {
            string text = Singleton<DataTable>.Instance.CharEquipData[chIdx, (ShopManager.ITEMTYPE)i];
            if (text != "0")
            {
                this.EquipItem(chIdx, text, null, false);
            }
            else if (i != 6)
            {
                this.UnEquipItem(chIdx, (ShopManager.ITEMTYPE)i, null, false);
            }
        }
    }

    /// <summary>
    /// Same reapply for a single Character, but it sets images directly with no set/part conflict
    /// handling. chIdx 0 uses equipImg_w and higher indices use equipImg_m; an image of "0" leaves
    /// that part as it was.
    /// </summary>
    public void characterUpdate(Character c)
    {
        for (int i = 0; i < Enum.GetValues(typeof(ShopManager.ITEMTYPE)).Length; i++)
        {
            ShopManager.ITEMTYPE iTEMTYPE = (ShopManager.ITEMTYPE)i;
            string text = Singleton<DataTable>.Instance.CharEquipData[c.chIdx, (ShopManager.ITEMTYPE)i];
            if (text != "0")
            {
                if (c.chIdx > 0)
                {
                    if (Singleton<ShopManager>.Instance.ShopItemData[text].equipImg_m != "0")
                    {
                        c.setPartByItem(iTEMTYPE, Singleton<ShopManager>.Instance.ShopItemData[text].equipImg_m);
                    }
                }
                else if (Singleton<ShopManager>.Instance.ShopItemData[text].equipImg_w != "0")
                {
                    c.setPartByItem(iTEMTYPE, Singleton<ShopManager>.Instance.ShopItemData[text].equipImg_w);
                }
            }
            else if (i != 6)
            {
                c.setDefaultPart(iTEMTYPE);
            }
        }
    }

    /// <summary>
    /// Order matters: ShopItemData must be filled before CharismaCheck reads it. Dictionary.Add
    /// throws if ShopItemMeta holds a duplicate item ID.
    /// </summary>
    private void Awake()
    {
        this.NormalSetInfo = XmlParser.Read<ShopManager.HeroineSet>("Shop/HeroineShopSetItem", false, false, false);
        this.CoupleSetInfo = XmlParser.Read<ShopManager.CoupleSetItem>("Shop/HeroineShopCoupleItem", false, false, false);
        this.SpecialSetInfo = XmlParser.Read<ShopManager.SpecialSetItem>("Shop/HeroineShopSpecialItem", false, false, false);
        List<ItemMetaData> list = XmlParser.Read<ItemMetaData>("Shop/ShopItemMeta", false, false, false);
        for (int i = 0; i < list.Count; i++)
        {
            Singleton<ShopManager>.Instance.ShopItemData.Add(list[i].ID, list[i]);
        }
        this.heroineCharisma = this.CharismaCheck();
        // Lists start empty, and EquipItem and UnEquipItem skip drawing for an index while its
        // list is empty.
        for (int j = 0; j < this.mainCharacters.Length; j++)
        {
            this.mainCharacters[j] = new List<Character>();
        }
    }
}
