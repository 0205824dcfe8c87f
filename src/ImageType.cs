/// <summary>
/// Which widget shows an item image in ItemBuyPopUp.
/// </summary>
public enum ImageType
{
    UISprite,
    UI2DSprite
}
