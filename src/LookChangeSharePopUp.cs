using UnityEngine;

/// <summary>
/// New-look card: the item's name and charisma with the characters wearing it, shared as a
/// screenshot. The shops make it before the purchase and queue it only once the purchase is done,
/// so the characters wake (and put on the new look) when it is shown.
/// </summary>
public class LookChangeSharePopUp : BCLayer {
    public UILabel itemName;
    public UILabel charisma;
    public Transform leftPos;
    public Transform rightPos;
    public SNSImageShareScreenShot share;

    /// <summary>
    /// leftIdx and rightIdx index DataTable.chPrefabName (0 the heroine, 1 to 5 the boys); -1 puts
    /// no one there. A character given is copied in place of the bundle prefab.
    /// </summary>
    public void setLookChangeSharePopUp(ItemMetaData item, int leftIdx, int rightIdx, Transform left, Transform right)
    {
        itemName.text = item.name;
        charisma.text = "매력도 +" + item.charisma;
        setCharacter(leftPos, leftIdx, left);
        setCharacter(rightPos, rightIdx, right);
    }

    private void setCharacter(Transform pos, int chIdx, Transform character)
    {
        if (character == null)
        {
            if (chIdx < 0)
            {
                return;
            }
            AssetBundle chBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
            character = chBundle.LoadAsset<GameObject>(DataTable.chPrefabName[chIdx] + ".prefab").transform;
        }
        Transform clone = Instantiate(character);
        clone.parent = pos;
        clone.localScale = new Vector3(1f, 1f, 1f);
        clone.localPosition = new Vector3(0f, 0f, 0f);
        clone.gameObject.SetActive(true);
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
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        close();
    }
}
