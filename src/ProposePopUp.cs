/*
 * Asks whether to equip a gift item. It reuses OkPopUpManager's message and OK handling, and adds
 * the item name and sprite chosen by boyIdx.
 */
using UnityEngine;

public class ProposePopUp : OkPopUpManager {
    /// <summary>
    /// These are parallel arrays indexed by the same boyIdx, so it must be 0 to 4.
    /// </summary>
    private readonly string[] itemNames = { "현호의 선물", "아훈의 선물", "주호의 선물", "승현의 선물", "지성의 선물" };
    private readonly string[] images = { "s_g1_acc_4", "s_g1_acc_5", "s_g1_acc_6", "s_g1_acc_7", "s_g1_acc_8" };

    public UILabel itemLabel;
    public UISprite itemImage;


    public void setProposePopUp(int boyIdx, EventDelegate.Callback okDel)
    {
        messagePopUp("해당 아이템을 착용하시겠습니까?", okDel);
        itemLabel.text = itemNames[boyIdx];
        itemImage.spriteName = images[boyIdx];
        itemImage.MakePixelPerfect();
    }
}
