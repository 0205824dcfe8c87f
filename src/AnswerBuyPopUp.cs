/*
 * Shows a purchase prompt for one character's answer item. setAnswerBuyPopUp fills in the
 * portrait, the line and the price, and it stores the item ID, the cost and the caller's callback.
 * buyBtnClick later spends that stored cost through GoldManager. Only inside the gold callback is
 * the item recorded, the retention event sent, the caller notified and the close animation
 * started. Closing runs EndLayer, then the animation event OnCloseAniEnd, then close, which ends
 * the layer and destroys the object.
 */
using UnityEngine;

public class AnswerBuyPopUp : BCLayer
{
    public UI2DSprite[] character;
    public UILabel ment;
    public UILabel price;

    int cost;

    EventDelegate.Callback onBuy;

    /// <summary>
    /// Indexed by chIdx minus 2, so chIdx 2 picks the first line and the five entries cover chIdx 2
    /// through 6.
    /// </summary>
    string[] boyMent = new string[]{"너 나 까다로운 거 알지.\n나한테 찍힌 거 치고 봐주고 있는 것도 알텐데?\n대답 한 번 잘못하면 그 날로 어떻게 되는 지도.",
    "누나, 아훈이 누나 말 한 마디에 약해져가지고 울고 웃는 사람인 거 알져?ㅠ_ㅠ","우리가 아무리 서로를 잘 알았다고 해도\n너랑 나랑 너무 오래 떨어져 있기는 했지.","무슨 말을 하든 들어는 줄게.\n대답을 '안' 할 수는 있어.","아이고~ 나도 내 맘을 모르겠는데 내 맘은 누가 알아주나!!!\n지나가던 멍멍아 너라도 알아주지 않겠닝...?!!!"};

    string itemID = string.Empty;

    public void setAnswerBuyPopUp(int chIdx, EventDelegate.Callback onbuy)
    {
        setCharacter(chIdx);
        ment.text = boyMent[chIdx - 2];
        // The item ID uses the raw chIdx while the line uses chIdx - 2, e.g. chIdx 3 gives
        // boyMent[1] and AnswerItemID[3].
        itemID = Singleton<ShopManager>.Instance.AnswerItemID[chIdx];
        cost = int.Parse(Singleton<ShopManager>.Instance.getShopItemData[itemID].price);
        price.text = cost.ToString();
        onBuy = onbuy;
    }

    private void setCharacter(int chIdx)
    {
        AssetBundle chBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
        for (int i = 0; i < character.Length; i++)
        {
            // Every portrait slot gets the same sprite, named from chIdx - 1, e.g. chIdx 3 loads
            // b_p16_2.png. Only the first slot is then scaled to 1.5.
            character[i].sprite2D = chBundle.LoadAsset<Sprite>("b_p16_" + (chIdx - 1) + ".png");
            character[i].MakePixelPerfect();
        }
        character[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    public void buyBtnClick()
    {
        // The purchase is recorded only in this delegate. The button sound below plays as soon as
        // loseGold returns, independent of the delegate.
        GoldManager.loseGold(cost, delegate
        {
            Singleton<DataTable>.Instance.ItemBuyList.addItem(itemID);
            Day7OfferwallAds.Instance.SendRetention(Singleton<ShopManager>.Instance.getShopItemData[itemID].name);
            if (onBuy != null) onBuy.Invoke();
            EndLayer();
        });
        AudioController.Play("e_button");
    }

    public void cancelBtnClick()
    {
        EndLayer();
    }

    void close()
    {
        base.EndLayer();
        GameObject.Destroy(gameObject);
    }

    #region UI Override
    public override void StartLayer()
    {
        base.StartLayer();
    }

    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        close();
    }
    #endregion
}
