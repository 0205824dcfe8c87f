/*
 * Dresses the first boy character by loading sprites from the character asset bundle into part
 * slots indexed by PART, on top of the base Character logic. Shop items, defaults, faces and scars
 * each load a named sprite and size it to its pixels. A couple outfit that is being worn is undone
 * before a set or accessory is put on. SpPose saves the current sprites and swaps each one through
 * a name table read in Init. NmPose puts the saved sprites back, so it must follow a SpPose call.
 */
using UnityEngine;
using System.Collections.Generic;
public class Boy1Character : Character
{

    /// <summary>
    /// Default sprite name for each PART slot, in enum order; the two accessory slots have no
    /// default and are left empty.
    /// </summary>
    public static string[] basicImgs = new string[]
        {
            "b1_body_1", 
            "b1_face_1", 
            "b1_hair_1", 
            "b1_set_1", 
            string.Empty, 
            string.Empty
        };
    /// <summary>
    /// Each value is an index into parts, so this order must match basicImgs and the slot order of
    /// the parts array.
    /// </summary>
    public enum PART
    {
        body = 0, face, hair, set, acc, acc2
    }

    /// <summary>
    /// Shop item key whose male equip image, when it is showing in the set slot, means the couple
    /// outfit is being worn.
    /// </summary>
    const string coupleLookID = "302001";
    const string resPath = "Character/b1/";

    /// <summary>
    /// Maps a normal-pose sprite name to its special-pose sprite name; filled in Init.
    /// </summary>
    Dictionary<string, string> SpPoseTable = new Dictionary<string, string>();
    /// <summary>
    /// Sprites of each slot as they were when SpPose ran, stored by slot index, for NmPose to
    /// restore.
    /// </summary>
    List<Sprite> NmPoseTemp = new List<Sprite>();

    public override void setPartByItem(ShopManager.ITEMTYPE part, string imgName)
    {
        base.setPartByItem(part, imgName);

        switch (part)
        {
            case ShopManager.ITEMTYPE.face:
                break;
            case ShopManager.ITEMTYPE.acc:
                Debug.Log(chIdx);
                // If the couple outfit is on, it is reverted first so set and hair return to their
                // defaults before the accessory is drawn.
                if(parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                {
                    setDefaultPart(ShopManager.ITEMTYPE.couple);
                }

                // A name with no sprite in the bundle leaves the slot null, and the null check
                // then skips resizing.
                parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");

                if (parts[(int)PART.acc].sprite2D != null)
                    parts[(int)PART.acc].MakePixelPerfect();

                break;
            case ShopManager.ITEMTYPE.hair:
                break;
            case ShopManager.ITEMTYPE.bottom:
                break;
            case ShopManager.ITEMTYPE.top:
                break;
            case ShopManager.ITEMTYPE.set:
                if(parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                {
                    setDefaultPart(ShopManager.ITEMTYPE.couple);
                }

                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");

                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                break;
            case ShopManager.ITEMTYPE.couple:
                // The couple outfit replaces the whole look, so the accessory and hair slots are
                // emptied.
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");

                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                parts[(int)PART.acc].sprite2D = null;
                parts[(int)PART.hair].sprite2D = null;

                break;
            default:
                Debug.LogError("It's not Item Type");
                break;
        }
    }

    public override void setDefaultPart(ShopManager.ITEMTYPE part)
    {
        base.setDefaultPart(part);
        switch (part)
        {
            case ShopManager.ITEMTYPE.face:
                break;
            case ShopManager.ITEMTYPE.acc:
                // The accessory has no default sprite, so its default is an empty slot.
                parts[(int)PART.acc].sprite2D = null;
                break;
            case ShopManager.ITEMTYPE.hair:
                break;
            case ShopManager.ITEMTYPE.bottom:
                break;
            case ShopManager.ITEMTYPE.top:
                break;
            case ShopManager.ITEMTYPE.set:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(Boy1Character.basicImgs[(int)PART.set] + ".png");

                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                break;
            case ShopManager.ITEMTYPE.couple:
                // Undoing the couple outfit brings back the default set and the hair it removed;
                // the accessory it cleared stays empty.
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(Boy1Character.basicImgs[(int)PART.set] + ".png");

                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(Boy1Character.basicImgs[(int)PART.hair] + ".png");

                if (parts[(int)PART.hair].sprite2D != null)
                    parts[(int)PART.hair].MakePixelPerfect();

                break;
            default:
                Debug.LogError("It's not Item Type");
                break;
        }
    }

    public override bool setFace(int faceNum)
    {
        if (!base.setFace(faceNum))
            return false;

        // faceNum counts from zero while sprite names count from one: faceNum 2 loads b1_face_3,
        // and a missing sprite falls back to b1_face_1.
        int num = faceNum + 1;
        Sprite newFace = bundle.LoadAsset<Sprite>("b1_face_" + num + ".png");

        if (newFace == null)
            newFace = bundle.LoadAsset<Sprite>(Boy1Character.basicImgs[(int)PART.face] + ".png");

        parts[(int)PART.face].sprite2D = newFace;
        if (parts[(int)PART.face].sprite2D != null)
            parts[(int)PART.face].MakePixelPerfect();

        return true;
    }

    public override void SpPose()
    {
        for(int i=0; i<parts.Length; i++)
        {
            // Saved for every slot, nulls included, so that NmPoseTemp index i matches slot i.
            NmPoseTemp.Add(parts[i].sprite2D);

            if(parts[i].sprite2D != null)
            {
                // A sprite with no special-pose entry is hidden for the pose, and empty slots stay
                // empty.
                if (SpPoseTable.ContainsKey(parts[i].sprite2D.name))
                {
                    string PartName = ((PART)i).ToString();
                    string SpPath = string.Format("{0}{1}/{2}", resPath, PartName, SpPoseTable[parts[i].sprite2D.name]);
                    
                    Debug.Log(SpPoseTable[parts[i].sprite2D.name]);

                    parts[i].sprite2D = bundle.LoadAsset<Sprite>(SpPoseTable[parts[i].sprite2D.name] + ".png");
                    parts[i].MakePixelPerfect();
                }
                else
                    parts[i].sprite2D = null;
            }
        }
        base.SpPose();
    }

    public override void NmPose()
    {
        base.NmPose();
        for (int i = 0; i < parts.Length; i++)
        {
            // Needs an earlier SpPose call, because NmPoseTemp must hold one sprite per slot or
            // this index is out of range.
            parts[i].sprite2D = NmPoseTemp[i];
            parts[i].MakePixelPerfect();
        }

        // Cleared so the next SpPose starts filling again from index zero.
        NmPoseTemp.Clear();
    }
    public override void Scar(int num)
    {

        base.Scar(num);
        string imgName = string.Empty;
        // Scar 0 and 1 each pick a sprite for the second accessory slot; any other number clears
        // that slot.
        if (num == 0)
        {
            imgName = "b1_acc_3";
        }
        else if (num == 1)
        {
            imgName = "b1_acc_4";
        }

        if (imgName != string.Empty)
        {
            Sprite accImg = bundle.LoadAsset<Sprite>(imgName + ".png");

            parts[(int)PART.acc2].sprite2D = accImg;

            if (parts[(int)PART.acc2].sprite2D != null)
                parts[(int)PART.acc2].MakePixelPerfect();
        }
        else
        {
            parts[(int)PART.acc2].sprite2D = null;
        }

    }

    public override void Init()
    {
        if (!isInit)
        {
            // The character bundle is fetched only when none has been assigned yet.
            if (bundle == null)
                bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);

            TextAsset asset = bundle.LoadAsset<TextAsset>("SpecialPoseMap1.xml");
            List<SpPoseImgTable> table = XmlParser.Read<SpPoseImgTable>(asset.text, false, false, true);
            for (int i = 0; i < table.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so each normal-pose name may appear
                // only once in the map.
                SpPoseTable.Add(table[i].NmPose, table[i].SpPose);
            }

            parts[(int)PART.acc2].sprite2D = null;
        }

        // Runs on every Init call, outside the isInit check, so the accessory slot is emptied
        // before the base setup.
        setDefaultPart(ShopManager.ITEMTYPE.acc);

        base.Init();
    }
}
