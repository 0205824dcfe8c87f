/*
 * Dresses the second boy character the same way as the first, using five part slots and its own
 * special-pose map. Shop items and defaults load named sprites from the character bundle into
 * slots indexed by PART. Wearing a set or an accessory first undoes a couple outfit that is being
 * worn. SpPose saves the current sprites and swaps them through the map read in Init. NmPose
 * restores the saved sprites, so the two must be called in that order.
 */
using UnityEngine;
using System.Collections.Generic;
public class Boy2Character : Character
{	
	/// <summary>
	/// Default sprite name for each PART slot; the accessory slot has no default.
	/// </summary>
	public static string[] basicImgs = new string[]
    {
        "b2_body_1",
        "b2_face_1", 
        "b2_hair_1", 
        "b2_set_1", 
        string.Empty, 
    };

	/// <summary>
	/// Slot indexes into parts; the order must match basicImgs.
	/// </summary>
	public enum PART
	{
		body = 0, face, hair, set, acc
	}

    /// <summary>
    /// Shop item key whose male equip image, when it is showing in the set slot, means the couple
    /// outfit is being worn.
    /// </summary>
    const string coupleLookID = "303001";
    const string resPath = "Character/b2/";

    /// <summary>
    /// Normal-pose sprite name to special-pose sprite name, read from SpecialPoseMap2.xml in Init.
    /// </summary>
    Dictionary<string, string> SpPoseTable = new Dictionary<string, string>();
    /// <summary>
    /// Sprites of each slot saved by SpPose, stored by index, for NmPose.
    /// </summary>
    List<Sprite> NmPoseTemp = new List<Sprite>();

    public override void setPartByItem(ShopManager.ITEMTYPE part, string imgName)
	{
        base.setPartByItem(part, imgName);
		
		switch(part)
		{
		case ShopManager.ITEMTYPE.face:
			break;
		case ShopManager.ITEMTYPE.acc:
            // A worn couple outfit is undone first, which resets set and hair and empties the
            // accessory slot, before the new accessory loads.
            if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
            {
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }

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
            if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
            {
                setDefaultPart(ShopManager.ITEMTYPE.couple);
            }

            parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");

            if (parts[(int)PART.set].sprite2D != null)
                parts[(int)PART.set].MakePixelPerfect();
           
			break;
		case ShopManager.ITEMTYPE.couple:
            // The couple outfit here clears only the hair slot; an accessory already worn stays in
            // place.
            parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");

            if (parts[(int)PART.set].sprite2D != null)
                parts[(int)PART.set].MakePixelPerfect();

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
                parts[(int)PART.acc].sprite2D = null;
                break;
            case ShopManager.ITEMTYPE.hair:
                break;
            case ShopManager.ITEMTYPE.bottom:
                break;
            case ShopManager.ITEMTYPE.top:
                break;
            case ShopManager.ITEMTYPE.set:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.set] + ".png");

                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                break;
            case ShopManager.ITEMTYPE.couple:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.set] + ".png");

                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                // Undoing the couple outfit empties the accessory slot and loads the default hair
                // sprite.
                parts[(int)PART.acc].sprite2D = null;
                parts[(int)PART.hair].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.hair] + ".png");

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

        // The zero-based faceNum maps to one-based names: faceNum 0 loads b2_face_1, which is also
        // the fallback.
        int num = faceNum + 1;
        Sprite newFace = bundle.LoadAsset<Sprite>("b2_face_" + num + ".png");
        
        if (newFace == null)
            newFace = bundle.LoadAsset<Sprite>(Boy2Character.basicImgs[(int)PART.face] + ".png");

        parts[(int)PART.face].sprite2D = newFace;
        if (parts[(int)PART.face].sprite2D != null)
            parts[(int)PART.face].MakePixelPerfect();

        return true;
    }

    public override void SpPose()
    {
        for (int i = 0; i < parts.Length; i++)
        {
            // Each slot is saved, nulls included, so its index lines up for NmPose.
            NmPoseTemp.Add(parts[i].sprite2D);

            if (parts[i].sprite2D != null)
            {
                // A sprite with no mapped name is hidden for the length of the pose.
                if (SpPoseTable.ContainsKey(parts[i].sprite2D.name))
                {
                    string PartName = ((PART)i).ToString();
                    string SpPath = string.Format("{0}{1}/{2}", resPath, PartName, SpPoseTable[parts[i].sprite2D.name]);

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
            // Needs an earlier SpPose call, because NmPoseTemp must hold one sprite per slot.
            parts[i].sprite2D = NmPoseTemp[i];
            parts[i].MakePixelPerfect();
        }

        // Cleared so the next SpPose appends again from index zero.
        NmPoseTemp.Clear();
    }

    public override void Init()
    {
        if (!isInit)
        {
            if (bundle == null)
                bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);

            TextAsset asset = bundle.LoadAsset<TextAsset>("SpecialPoseMap2.xml");
            List<SpPoseImgTable> table = XmlParser.Read<SpPoseImgTable>(asset.text, false, false, true);
            for (int i = 0; i < table.Count; i++)
            {
                // A repeated normal-pose name in the XML makes Add throw.
                SpPoseTable.Add(table[i].NmPose, table[i].SpPose);
            }
        }

        // Each Init call empties the accessory slot before the base setup runs.
        setDefaultPart(ShopManager.ITEMTYPE.acc);

        base.Init();
    }
    

}
