/*
 * Dresses a character with body, set, face, hair and eye-patch slots loaded from the character
 * asset bundle. Hats and the hood set depend on each other. Any hat is drawn as one of two
 * variants, chosen by whether the hood is worn, and the hood hides the basic hair. The hood and
 * the couple look also draw the set above the face by reordering widget depths. setPartByItem and
 * setDefaultPart call each other to keep these rules after every change. SpPose swaps slots to
 * special-pose sprites and saves the old ones, which NmPose restores by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boy5Character : Character
{
    public enum PART
    {
        body, set, face, hair, eyePatch
    };

    /// <summary>
    /// Indexed by PART; the set, hair and face entries serve as defaults and fallbacks.
    /// </summary>
    static string[] basicImgs = { "b5_body_1", "b5_set_1", "b5_face_1", "b5_hair_1", "b5_face_7" };
    const string coupleLookID = "306001";

    /// <summary>
    /// Any of these names counts as a hat, but only the first two are loaded: the second under the
    /// hood and the first otherwise.
    /// </summary>
    static List<string> hatImgs = new List<string> { "b5_hair_2", "b5_hair_3", "b5_hair_5", "b5_hair_6" };
    private const string hoodImg = "b5_set_2";

    /// <summary>
    /// Lowest widget depth; each slot takes startDepth plus its place in the draw order, giving
    /// depths 10 to 13.
    /// </summary>
    const int startDepth = 10;

    const string resPath = "Character/b5/";
    Dictionary<string, string> SpPoseTable = new Dictionary<string, string>();
    private List<Sprite> NmPoseTemp = new List<Sprite>();
    public override void setPartByItem(ShopManager.ITEMTYPE part, string imgName)
    {
        base.setPartByItem(part, imgName);

        switch (part)
        {
            case ShopManager.ITEMTYPE.face:
                break;
            case ShopManager.ITEMTYPE.acc:
                break;
            case ShopManager.ITEMTYPE.hair:
                // An empty set slot, as in a special pose, is not the couple look.
                if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                    setDefaultPart(ShopManager.ITEMTYPE.couple);

                // Every hat item is re-picked for the current set, so equipping b5_hair_6 while
                // wearing the hood loads b5_hair_3; other hair loads by its own name.
                if (hatImgs.Contains(imgName))
                {
                    if (parts[(int)PART.set].sprite2D != null && parts[(int)PART.set].sprite2D.name == hoodImg)
                    {
                        parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(hatImgs[1] + ".png");
                    }
                    else
                    {
                        parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(hatImgs[0] + ".png");
                    }
                }
                else
                {
                    parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
                }
                
                if (parts[(int)PART.hair].sprite2D != null) parts[(int)PART.hair].MakePixelPerfect();
                break;
            case ShopManager.ITEMTYPE.bottom:
                break;
            case ShopManager.ITEMTYPE.top:
                break;
            case ShopManager.ITEMTYPE.set:
                if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                    setDefaultPart(ShopManager.ITEMTYPE.couple);

                // A worn hat is re-picked from the incoming set name, because the set slot still
                // holds the old sprite at this point.
                if (parts[(int)PART.hair].sprite2D != null && hatImgs.Contains(parts[(int)PART.hair].sprite2D.name))
                {
                    if (imgName == hoodImg)
                    {
                        parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(hatImgs[1] + ".png");
                    }
                    else
                    {
                        parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(hatImgs[0] + ".png");
                    }
                }
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                // Under the hood, the set gets a higher depth than the face. Only the basic hair
                // is hidden, so a hat or other hair stays visible.
                if (imgName == hoodImg)
                {
                    parts[(int)PART.body].depth = startDepth;
                    parts[(int)PART.face].depth = startDepth + 1;
                    parts[(int)PART.set].depth = startDepth + 2;
                    parts[(int)PART.hair].depth = startDepth + 3;
                    if (parts[(int)PART.hair].sprite2D != null && parts[(int)PART.hair].sprite2D.name == basicImgs[(int)PART.hair])
                    {
                        parts[(int)PART.hair].sprite2D = null;
                    }
                }
                else
                {
                    // Any set other than the hood gets a lower depth than the face.
                    parts[(int)PART.body].depth = startDepth;
                    parts[(int)PART.set].depth = startDepth + 1;
                    parts[(int)PART.face].depth = startDepth + 2;
                    parts[(int)PART.hair].depth = startDepth + 3;
                    // Hair hidden under the hood comes back with any other set.
                    if (parts[(int)PART.hair].sprite2D == null)
                        setDefaultPart(ShopManager.ITEMTYPE.hair);
                }
                break;
            case ShopManager.ITEMTYPE.couple:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
                if (parts[(int)PART.set].sprite2D != null) parts[(int)PART.set].MakePixelPerfect();
                // The couple look clears the hair and uses the hood's depth order, with the set
                // above the face.
                parts[(int)PART.hair].sprite2D = null;

                parts[(int)PART.body].depth = startDepth;
                parts[(int)PART.face].depth = startDepth + 1;
                parts[(int)PART.set].depth = startDepth + 2;
                parts[(int)PART.hair].depth = startDepth + 3;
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
                break;
            case ShopManager.ITEMTYPE.hair:
                // Default hair stays hidden while the hood is worn, so resetting hair under the
                // hood leaves the slot empty.
                if (parts[(int)PART.set].sprite2D != null && parts[(int)PART.set].sprite2D.name == hoodImg)
                {
                    parts[(int)PART.hair].sprite2D = null;
                }
                else
                {
                    parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.hair] + ".png");
                    if (parts[(int)PART.hair].sprite2D != null) parts[(int)PART.hair].MakePixelPerfect();
                }
                break;
            case ShopManager.ITEMTYPE.bottom:
                break;
            case ShopManager.ITEMTYPE.top:
                break;
            case ShopManager.ITEMTYPE.set:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.set] + ".png");
                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                // Empty hair, such as hair hidden by a hood, comes back as the default; a hat
                // switches to the variant meant for a non-hood set.
                if (parts[(int)PART.hair].sprite2D == null)
                {
                    setDefaultPart(ShopManager.ITEMTYPE.hair);
                }
                else if (hatImgs.Contains(parts[(int)PART.hair].sprite2D.name))
                {
                    parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(hatImgs[0] + ".png");
                }

                // The basic set uses the non-hood order, with the face above the set.
                parts[(int)PART.body].depth = startDepth;
                parts[(int)PART.set].depth = startDepth + 1;
                parts[(int)PART.face].depth = startDepth + 2;
                parts[(int)PART.hair].depth = startDepth + 3;
                break;
            case ShopManager.ITEMTYPE.couple:
                // The couple reset goes through the set reset, so hair and depths are restored the
                // same way.
                setDefaultPart(ShopManager.ITEMTYPE.set);
                break;
            default:
                Debug.LogError("It's not Item Type");
                break;
        }
    }

    /// <summary>
    /// The base covers face 11, which enters the special pose and returns false. Other faces are
    /// zero-based: faceNum 4 loads b5_face_5 and is the only face that shows the eye-patch slot,
    /// which is hidden for every other number.
    /// </summary>
    public override bool setFace(int faceNum)
    {
        if (!base.setFace(faceNum)) return false;
        int num = faceNum + 1;
        Sprite baseSprite = bundle.LoadAsset<Sprite>("b5_face_" + num + ".png");
        if (baseSprite == null)
        {
            baseSprite = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.face] + ".png");
        }
        parts[(int)PART.eyePatch].gameObject.SetActive(faceNum == 4);
        parts[(int)PART.face].sprite2D = baseSprite;
        if (parts[(int)PART.face].sprite2D != null)
            parts[(int)PART.face].MakePixelPerfect();
        return true;
    }

    public override void SpPose()
    {
        Debug.Log("CharacterSpPoseChild");
        // Saves every slot, including null, in PART order for NmPose; mapped sprites swap to their
        // special-pose image, and unmapped ones are emptied. Depths and the eye patch's active
        // state are left as they are.
        for (int i = 0; i < parts.Length; i++)
        {
            NmPoseTemp.Add(parts[i].sprite2D);
            if (parts[i].sprite2D != null)
            {
                if (SpPoseTable.ContainsKey(parts[i].sprite2D.name))
                {
                    string sptype = ((PART)i).ToString();
                    string filepath = string.Format("{0}{1}/{2}", resPath, sptype, SpPoseTable[parts[i].sprite2D.name]);
                    parts[i].sprite2D = bundle.LoadAsset<Sprite>(SpPoseTable[parts[i].sprite2D.name] + ".png");
                    parts[i].MakePixelPerfect();
                }
                else
                {
                    parts[i].sprite2D = null;
                }
            }
        }
        base.SpPose();
    }

    public override void NmPose()
    {
        // Restores by index from the list SpPose filled, then empties it; SpPose must come first
        // so the list holds one entry per slot.
        base.NmPose();
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].sprite2D = NmPoseTemp[i];
            parts[i].MakePixelPerfect();
        }
        NmPoseTemp.Clear();
    }
    public override void Init()
    {
        // The pose table is read only once, and a duplicate normal-pose name in
        // SpecialPoseMap5.xml makes Dictionary.Add throw. No part is reset before base.Init here.
        if (!isInit)
        {
            if (bundle == null)
            {
                bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
            }
            Object res = bundle.LoadAsset<Object>("SpecialPoseMap5.xml");
            List<SpPoseImgTable> lst = XmlParser.Read<SpPoseImgTable>(((TextAsset)res).text, false, false, true);
            for (int i = 0; i < lst.Count; i++)
            {
                SpPoseTable.Add(lst[i].NmPose, lst[i].SpPose);
            }
        }
        base.Init();
    }
}
