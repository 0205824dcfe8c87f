/*
 * Builds a buy confirmation from either a shop slot's widgets or an item's metadata, then waits
 * for a tap. Each setItemBuyPopUp overload fills the labels, shows one of the two image widgets
 * through showImage and stores the two callbacks. okBtnClick or cancelBtnClick runs its callback
 * and then EndLayer starts the Close animation. OnCloseAniEnd then ends the layer and destroys the
 * pop-up, so a tap before any setter runs only closes it.
 */
using UnityEngine;

/// <summary>
/// Asks before buying a shop item: shows its name, price and image. OK runs ok and cancel runs
/// cancel on the tap; the pop-up then closes.
/// </summary>
public class ItemBuyPopUp : BCLayer {
    public UILabel itemName;
    public UILabel price;
    public UISprite itemSprite;
    public UI2DSprite item2DSprite;
    public UIWidget bg;

    EventDelegate.Callback OnOk;
    EventDelegate.Callback OnCancel;

    /// <summary>
    /// Copies the slot's text and whichever image the slot shows.
    /// </summary>
    public void setItemBuyPopUp(EquipItemManager item, EventDelegate.Callback ok, EventDelegate.Callback cancel, float ItemYPosPix)
    {
        itemName.text = item.ItemNameLabel.text;
        price.text = item.ItemPriceLabel.text;
        // A slot whose UI2DSprite holds a sprite is shown that way; otherwise the slot's UISprite
        // atlas and sprite name are copied, so item.ItemSprite has to be set then.
        if (item.Item2DSprite != null && item.Item2DSprite.sprite2D != null)
        {
            item2DSprite.sprite2D = item.Item2DSprite.sprite2D;
            showImage(item2DSprite, itemSprite, ItemYPosPix);
        }
        else
        {
            itemSprite.atlas = item.ItemSprite.atlas;
            itemSprite.spriteName = item.ItemSprite.spriteName;
            showImage(itemSprite, item2DSprite, ItemYPosPix);
        }
        OnOk = ok;
        OnCancel = cancel;
    }

    public void setItemBuyPopUp(EquipItemManager item, int customBgW, int customBgH, EventDelegate.Callback ok, EventDelegate.Callback cancel, float ItemYPosPix)
    {
        // The base overload runs first and the background size then replaces the prefab's, so
        // passing 500 and 400 gives a 500 by 400 bg.
        setItemBuyPopUp(item, ok, cancel, ItemYPosPix);
        bg.width = customBgW;
        bg.height = customBgH;
    }

    /// <summary>
    /// A UISprite image keeps the prefab's atlas when atlas is null; a UI2DSprite image loads
    /// from Resources/Shop like the shop slots.
    /// </summary>
    public void setItemBuyPopUp(ItemMetaData itemMeta, int customBgW, int customBgH, EventDelegate.Callback ok, EventDelegate.Callback cancel, float ItemYPosPix, ImageType type, UIAtlas atlas)
    {
        itemName.text = itemMeta.name;
        price.text = itemMeta.price;
        if (type == ImageType.UI2DSprite)
        {
            // A missing Shop icon loads as null and leaves the widget without a sprite.
            item2DSprite.sprite2D = Resources.Load<Sprite>("Shop/" + itemMeta.iconImg);
            showImage(item2DSprite, itemSprite, ItemYPosPix);
        }
        else
        {
            if (atlas != null)
            {
                itemSprite.atlas = atlas;
            }
            itemSprite.spriteName = itemMeta.iconImg;
            showImage(itemSprite, item2DSprite, ItemYPosPix);
        }
        bg.width = customBgW;
        bg.height = customBgH;
        OnOk = ok;
        OnCancel = cancel;
    }

    private void showImage(UIWidget shown, UIWidget hidden, float yPix)
    {
        // Hiding the other widget stops a prefab with both images active from showing two. The
        // size is fixed before the move, and only yPix is taken, so the image always sits at x 0
        // under the pop-up.
        hidden.gameObject.SetActive(false);
        shown.gameObject.SetActive(true);
        shown.MakePixelPerfect();
        shown.transform.localPosition = new Vector3(0f, yPix, 0f);
    }

    public void okBtnClick()
    {
        // The callback runs before the close animation starts, so anything it opens appears while
        // this pop-up is still up.
        if (OnOk != null)
        {
            OnOk();
        }
        EndLayer();
    }

    public void cancelBtnClick()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
        EndLayer();
    }

    private void close()
    {
        base.EndLayer();
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        // Only the Close animation starts here; the base EndLayer and the destroy wait for close,
        // reached through OnCloseAniEnd.
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        close();
    }
}
