/*
 * Gold reward popup with an added icon loaded from Resources under the coupon folder. Its text,
 * number and close handling all come from setRewardGoldPopUp.
 */
using UnityEngine;

public class RewardCouponPopUp : RewardGoldPopUp
{
    public UI2DSprite iconImg;
    private readonly string imgResPath = "coupon/";

    public void setRewardCouponPopUp(string imgName, string tag, string message, int reward, EventDelegate.Callback OnClose = null)
    {
        setRewardGoldPopUp(tag, message, reward, OnClose);
        
        iconImg.sprite2D = Resources.Load<Sprite>(imgResPath + imgName);
        iconImg.MakePixelPerfect();
    }
}
