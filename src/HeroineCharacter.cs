/*
 * Dresses the heroine from layered sprites indexed by PART. setPartByItem loads one item into its
 * slot, setDefaultPart restores the basic look, and setFace swaps the expression within the
 * current face set. A set or couple outfit fills the set slot and empties acc, hair, bottom, top
 * and top_b. Putting on any single piece while a set is shown first calls setDefaultPart(couple),
 * which empties the set slot and reapplies the pieces remembered in tempImgs. The static tempImgs
 * and nowMake keep that memory across instances, and basicImgs holds the default names.
 */
using UnityEngine;

public class HeroineCharacter : Character
{
    const string resPath = "Character/Heroine/";

    /// <summary>
    /// Indexed by PART. The empty entries give body, acc and set no default name, and the face
    /// entry is a prefix that gets a number appended.
    /// </summary>
    public static string[] basicImgs = new string[] { string.Empty,
                          "g1_top_1b",
                          "g1_bottom_1",
                          "g1_top_1",
                          "g1_hair_1",
                          string.Empty,
                          string.Empty,
                          "g1_face_1_"};

    /// <summary>
    /// Starts equal to basicImgs and is overwritten with the last name applied to each slot.
    /// Because it is static, every HeroineCharacter shares it.
    /// </summary>
    public static string[] tempImgs = new string[] {
                            string.Empty,
                            "g1_top_1b",
                            "g1_bottom_1",
                            "g1_top_1",
                            "g1_hair_1",
                            string.Empty,
                            string.Empty,
                            "g1_face_1_"};

    public GameObject[] Presents;

    /// <summary>
    /// The face prefix currently in use. setFace appends the expression number, e.g. g1_face_1_
    /// with faceNum 0 loads g1_face_1_1.png.
    /// </summary>
    public static string nowMake = "g1_face_1_";

    /// <summary>
    /// Values match the slot indexes of parts and the positions in basicImgs and tempImgs. Every
    /// name except body matches an ITEMTYPE name, which the Enum.Parse below relies on.
    /// </summary>
    public enum PART
    {
        body = 0,
        top_b = 1,
        bottom = 2,
        top = 3,
        hair = 4,
        acc = 5,
        set = 6,
        face = 7
    }

    public override void setPartByItem(ShopManager.ITEMTYPE type, string imgName)
    {
        base.setPartByItem(type, imgName);

        switch (type)
        {
            case ShopManager.ITEMTYPE.face:
            // setDefaultPart(couple) empties the set slot before calling back into this method for
            // each piece, so the nested calls skip this branch and recursion stops after one
            // level.
            if (parts[(int)PART.set].sprite2D != null)
            {   // 세트가 등록되어 있다면 기본옷을 등록시키고 교채작업합니다. (기본옷으로 만든 마지막 얼굴을 받아 사용합니다.)
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }
            nowMake = imgName;
            // Face item names are prefixes, so expression 1 is appended, e.g. imgName g1_face_1_
            // loads g1_face_1_1.png.
            parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(nowMake + 1 + ".png");
            if (parts[(int)PART.face].sprite2D != null)
                parts[(int)PART.face].MakePixelPerfect();
            break;
            case ShopManager.ITEMTYPE.acc:
            if (parts[(int)PART.set].sprite2D != null)
            {   // 세트가 등록되어 있다면 기본옷 -> 원하는유져옷 순으로 등록합니다.
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }
           
            parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
            if (parts[(int)PART.acc].sprite2D != null)
                parts[(int)PART.acc].MakePixelPerfect();
            break;

            case ShopManager.ITEMTYPE.hair:
            if (parts[(int)PART.set].sprite2D != null)
            {   // 세트가 등록되어 있다면 기본옷 -> 원하는유져옷 순으로 등록합니다.
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }
            parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
            if (parts[(int)PART.hair].sprite2D != null)
               parts[(int)PART.hair].MakePixelPerfect();
            break;

            case ShopManager.ITEMTYPE.bottom:
            if (parts[(int)PART.set].sprite2D != null)
            {   // 세트가 등록되어 있다면 기본옷 -> 원하는유져옷 순으로 등록합니다.
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }
            parts[(int)PART.bottom].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
            if (parts[(int)PART.bottom].sprite2D != null)
                parts[(int)PART.bottom].MakePixelPerfect();
                break;

            case ShopManager.ITEMTYPE.top:
            if (parts[(int)PART.set].sprite2D != null)
            {   // 세트가 등록되어 있다면 기본옷 -> 원하는유져옷 순으로 등록합니다.
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }
            parts[(int)PART.top].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
            if (parts[(int)PART.top].sprite2D != null)
                parts[(int)PART.top].MakePixelPerfect();

            // Tops have a second layer named with a trailing b, e.g. g1_top_1 also loads
            // g1_top_1b.png into top_b, matching the basicImgs pair.
            parts[(int)PART.top_b].sprite2D = bundle.LoadAsset<Sprite>(imgName + "b.png");
            if (parts[(int)PART.top_b].sprite2D != null)
                parts[(int)PART.top_b].MakePixelPerfect();

            break;

            case ShopManager.ITEMTYPE.set:
            // A set replaces the separate garments and the accessory, so those slots are emptied.
            // The face is left as it is.
            parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
            if (parts[(int)PART.set].sprite2D != null)
                parts[(int)PART.set].MakePixelPerfect();
            parts[(int)PART.acc].sprite2D = null;
            parts[(int)PART.hair].sprite2D = null;
            parts[(int)PART.bottom].sprite2D = null;
            parts[(int)PART.top].sprite2D = null;
            parts[(int)PART.top_b].sprite2D = null;
            break;
            case ShopManager.ITEMTYPE.couple:
            parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
            if (parts[(int)PART.set].sprite2D != null)
                parts[(int)PART.set].MakePixelPerfect();
            parts[(int)PART.acc].sprite2D = null;
            parts[(int)PART.hair].sprite2D = null;
            parts[(int)PART.bottom].sprite2D = null;
            parts[(int)PART.top].sprite2D = null;
            parts[(int)PART.top_b].sprite2D = null;
            break;
            default:
            Debug.LogError("It's not Item Type");
            break;
        }

        // couple has no PART of its own and is recorded under set. Other types are mapped by name,
        // so an ITEMTYPE with no matching PART name makes Enum.Parse throw.
        PART num;

        if (type == ShopManager.ITEMTYPE.couple)
        {
            num = PART.set;
        }
        else
        {
            num = (PART)System.Enum.Parse(typeof(HeroineCharacter.PART), type.ToString());
        }

        // Remembering the name lets setDefaultPart(set or couple) rebuild this outfit later.
        tempImgs[(int)num] = imgName;

    }

    public override void setDefaultPart(ShopManager.ITEMTYPE type)
    {
        base.setDefaultPart(type);

        switch (type)
        {
            case ShopManager.ITEMTYPE.face:
            // nowMake is reset to the basic prefix so later setFace calls use the default face
            // set.
            nowMake = basicImgs[(int)PART.face];
            parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.face] + 1 + ".png");
            Debug.Log(parts[(int)PART.face].sprite2D.name);
            if (parts[(int)PART.face].sprite2D != null)
                parts[(int)PART.face].MakePixelPerfect();
            break;
            case ShopManager.ITEMTYPE.acc:
            parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.acc] + ".png");
            if (parts[(int)PART.acc].sprite2D != null)
                parts[(int)PART.acc].MakePixelPerfect();
            break;
            case ShopManager.ITEMTYPE.hair:
            parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.hair] + ".png");
            if (parts[(int)PART.hair].sprite2D != null)
                parts[(int)PART.hair].MakePixelPerfect();
            break;
            case ShopManager.ITEMTYPE.bottom:
            parts[(int)PART.bottom].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.bottom] + ".png");
            if (parts[(int)PART.bottom].sprite2D != null)
                parts[(int)PART.bottom].MakePixelPerfect();
            break;
            case ShopManager.ITEMTYPE.top:
            parts[(int)PART.top].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.top] + ".png");
            if (parts[(int)PART.top].sprite2D != null)
                parts[(int)PART.top].MakePixelPerfect();

            parts[(int)PART.top_b].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.top_b] + ".png");
            if (parts[(int)PART.top_b].sprite2D != null)
                parts[(int)PART.top_b].MakePixelPerfect();
            break;
            case ShopManager.ITEMTYPE.set:
            // The set slot must be cleared before the calls below: each setPartByItem call checks
            // this slot, and with it still filled each would call back into setDefaultPart.
            parts[(int)PART.set].sprite2D = null;
            setPartByItem(ShopManager.ITEMTYPE.face, tempImgs[(int)PART.face]);
            setPartByItem(ShopManager.ITEMTYPE.acc, tempImgs[(int)PART.acc]);
            setPartByItem(ShopManager.ITEMTYPE.hair, tempImgs[(int)PART.hair]);
            setPartByItem(ShopManager.ITEMTYPE.bottom, tempImgs[(int)PART.bottom]);
            setPartByItem(ShopManager.ITEMTYPE.top, tempImgs[(int)PART.top]);
            break;
            case ShopManager.ITEMTYPE.couple:
            parts[(int)PART.set].sprite2D = null;
            setPartByItem(ShopManager.ITEMTYPE.face, tempImgs[(int)PART.face]);
            setPartByItem(ShopManager.ITEMTYPE.acc, tempImgs[(int)PART.acc]);
            setPartByItem(ShopManager.ITEMTYPE.hair, tempImgs[(int)PART.hair]);
            setPartByItem(ShopManager.ITEMTYPE.bottom, tempImgs[(int)PART.bottom]);
            setPartByItem(ShopManager.ITEMTYPE.top, tempImgs[(int)PART.top]);
            break;
            default:
            Debug.LogError("It's not Item Type");
            break;
        }

        PART num;

        if (type == ShopManager.ITEMTYPE.couple)
        {
            num = PART.set;
        }
        else
        {
            num = (PART)System.Enum.Parse(typeof(HeroineCharacter.PART), type.ToString());
        }

        // The slot's remembered name returns to the default. For set and couple this makes
        // tempImgs[set] the empty default.
        tempImgs[(int)num] = basicImgs[(int)num];
        
    }

    public override bool setFace(int faceNum)
    {
        base.setFace(faceNum);

        // Expressions 3 and 5 (faceNum 2 and 4) always use the basic prefix. For example, with
        // nowMake g1_face_2_, faceNum 0 loads g1_face_2_1.png but faceNum 2 loads g1_face_1_3.png.
        int realNum = faceNum + 1;
        string tempString = nowMake;
        if (realNum == 3 || realNum == 5)
            tempString = "g1_face_1_";
        parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(tempString + realNum + ".png");
        if (parts[(int)PART.face].sprite2D != null)
            parts[(int)PART.face].MakePixelPerfect();
        // The base result is ignored here and true is returned, unlike in the NPC classes.
        return true;
    }

    public override void Awake()
    {
        base.Awake();
        for(int i = 0; i < Presents.Length; i++)
        {
            // Presents[i] is shown only when IsPropose[i] is true, so IsPropose needs at least as
            // many entries as Presents.
            Presents[i].SetActive(Singleton<DataTable>.Instance.IsPropose[i]);
        }
    }
}
