/*
 * Redeems a coupon code. When the network is reachable, okBtnClicked subscribes getReward to
 * CouponManager.OnReward and calls CouponCheck; otherwise it shows a warning whose callback closes
 * this popup. Rewards arriving through OnReward are applied one by one, and then the popup closes.
 * Close unsubscribes the handler before destroying the object. Each reward is dispatched on
 * compIdx: 0 adds gold, 500001 grants a dress, 101016 grants a package plus its item list and
 * equips it, and anything else is only logged.
 */
using UnityEngine;

public class CouponPopUp : BCLayer
{
    #region UI Override
    void Close()
    {
        // Unsubscribing here keeps a later OnReward from reaching this destroyed popup.
        CouponManager.Instance.OnReward -= getReward;
        base.EndLayer();
        GameObject.Destroy(gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }
    public void OnCloseAniEnd()
    {
        Close();
    }
    #endregion
    public void okBtnClicked(string input)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Removed first so a second tap does not add the handler twice.
            CouponManager.Instance.OnReward -= getReward;
            if (Singleton<DataTable>.Instance.CouponID == string.Empty)
            {
                CouponManager.Instance.OnReward += getReward;
                CouponManager.Instance.CouponCheck(input);
            }
            else
            {
                CouponManager.Instance.OnReward += getReward;
                CouponManager.Instance.CouponCheck(input);
            }
        }
        else
        {
            // EndLayer is passed as the warning's callback, so dismissing the warning also closes
            // the coupon popup.
            Singleton<MasterPopUpManager>.Instance.WarningPopUpOpen("쿠폰 입력", "네트워크 환경이 원활하지 않습니다.", EndLayer, false);
        }
        AudioController.Play("e_button");
        Debug.Log("input: " + input);
    }

    private void getReward(CouponServerData.Reward[] rewards)
    {
        // rewards must not be null. An empty array applies nothing but still closes the popup.
        for (int i = 0; i < rewards.Length; i++)
        {
            getReward(rewards[i]);
        }
        EndLayer();
    }

    private void getReward(CouponServerData.Reward reward)
    {
        int compIdx = reward.compIdx;
        int compCnt = reward.compCnt;

        switch(compIdx)
        {
            case (0):
                GoldManager.gainGold(compCnt);          // 클라 자체에서 코인을 추가시켜요.
                string message = string.Format("쿠폰보상으로 {0}골드를 받았습니다.", compCnt);
                Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen("쿠폰 보상", message, compCnt, null, true);
                break;
            case (500001):
                string ID_Dress = "500001";
                Singleton<ShopManager>.Instance.BuyComplete(ID_Dress);
                // SendMessage needs the scene object, so the MyRoom name check is paired with a
                // null check on it.
                if (BCSceneManager.Instance.CurrentScene().name == SceneList.MyRoom.ToString() && BCSceneManager.Instance.CurrentScene().scene != null)
                {
                    BCSceneManager.Instance.CurrentScene().scene.SendMessage("packageBtnCheck");
                }
                break;
            case (101016):
                string[] passitemlist = {"302001","303001", "304001", "305001", "306001",
                            "402001","403001", "404001", "405001", "406001", };
                // Each listed item is marked bought through BuyComplete before the package itself
                // goes through BuyItem, whose callback equips it.
                for (int i = 0; i < passitemlist.Length; i++)
                {
                    Singleton<ShopManager>.Instance.BuyComplete(passitemlist[i]);
                }

                var ID_Package = "101016";

                Singleton<ShopManager>.Instance.BuyItem(ID_Package, delegate ()
                {
                    Singleton<ShopManager>.Instance.EquipItem(0, ID_Package, null, true);
                });

                if (BCSceneManager.Instance.CurrentScene().name == SceneList.MyRoom.ToString() && BCSceneManager.Instance.CurrentScene().scene != null)
                {
                    BCSceneManager.Instance.CurrentScene().scene.SendMessage("packageBtnCheck");

                    // The pending package popup is taken and the static field cleared before
                    // queueing it with AddWaitLayer, so a second run finds null there.
                    BCLayer pack = MyRoomManager.packagePopUp;
                    MyRoomManager.packagePopUp = null;
                    BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(pack);
                }
                // The notice reads the package's charisma from the shop data, so 101016 has to
                // exist in getShopItemData.
                Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen("매력도 +" + Singleton<ShopManager>.Instance.getShopItemData[ID_Package].charisma);
                break;

            default:
                Debug.Log("MOON _ 보상 내역 없음.");
                break;
        }
    }
}
