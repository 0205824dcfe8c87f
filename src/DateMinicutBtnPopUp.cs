/*
 * Loads the named sprite from the minicut asset bundle into the image widget and sizes it
 * pixel-perfect, as this popup's image step.
 */
using UnityEngine;

public class DateMinicutBtnPopUp : IllustBtnPopUp
{
    public UI2DSprite image;

    protected override void setImage(string imgName)
    {
        AssetBundle dateBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.minicut);

        image.sprite2D = dateBundle.LoadAsset<Sprite>(imgName + ".png");
        image.MakePixelPerfect();
    }
}
