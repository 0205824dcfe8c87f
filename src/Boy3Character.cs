/*
 * Dresses a character with body, face, set and accessory slots, loaded from the shared character
 * asset bundle. Shop equips arrive through setPartByItem and resets through setDefaultPart. Both
 * keep a worn watch in step with the set, because a watch is drawn as one of two variants
 * depending on whether the basic set is worn. SpPose swaps each slot to its special-pose sprite
 * using the table read in Init and saves the old sprites in NmPoseTemp. NmPose restores them by
 * index and empties the list, so the two calls must alternate.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boy3Character : Character
{
	public enum PART
	{
		body, face, set, acc
	};

	/// <summary>
	/// Default sprite names indexed by PART; only the set and face entries are read here, as the
	/// set default and the face fallback.
	/// </summary>
	static readonly string[] basicImgs = { "b3_body_1", "b3_face_1", "b3_set_1", "" };
	/// <summary>
	/// Shop item whose male equip image marks the couple look; leaving that look first resets the
	/// set through setDefaultPart(couple).
	/// </summary>
	const string coupleLookID = "304001";

	/// <summary>
	/// Any of these names counts as a watch, but only the first two are ever loaded: the first over
	/// the basic set and the second over any other set.
	/// </summary>
	static readonly List<string> watchImgs = new List<string> { "b3_acc_1", "b3_acc_2", "b3_acc_3" };
	/// <summary>
	/// Accessory position in the normal pose (index 0) and in the special pose (index 1).
	/// </summary>
	static readonly Vector3[] watchPos = { new Vector3(53f, -485f, 0f), new Vector3(343f, -765f, 0f) };

	const string resPath = "Character/b3/";
	/// <summary>
	/// Maps a normal-pose sprite name to its special-pose sprite name; filled once in Init.
	/// </summary>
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
                // Leaving the couple look puts back the basic set, and re-picks a worn watch,
                // before the new accessory goes on.
                if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                    setDefaultPart(ShopManager.ITEMTYPE.couple);
                
                // Every watch item is re-picked for the current set; for example, the third watch
                // over a non-basic set loads the second watch image. Other accessories load by
                // their own name and keep their current position.
                if (watchImgs.Contains(imgName))
				{
					if (parts[(int)PART.set].sprite2D != null && parts[(int)PART.set].sprite2D.name == basicImgs[(int)PART.set])
					{
						parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(watchImgs[0] + ".png");
					}
					else
					{
						parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(watchImgs[1] + ".png");
					}
					parts[(int)PART.acc].transform.localPosition = watchPos[0];
				}
				else
				{
					parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
				}
				// LoadAsset returns null for a name that is not in the bundle, which leaves the
				// slot empty.
				if (parts[(int)PART.acc].sprite2D != null) parts[(int)PART.acc].MakePixelPerfect();
				break;
			case ShopManager.ITEMTYPE.hair:
				break;
			case ShopManager.ITEMTYPE.bottom:
				break;
			case ShopManager.ITEMTYPE.top:
				break;
			case ShopManager.ITEMTYPE.set:
                if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                    setDefaultPart(ShopManager.ITEMTYPE.couple);

                // A worn watch is re-picked from the incoming set name, because the set slot still
                // holds the old sprite at this point.
                if (parts[(int)PART.acc].sprite2D != null && watchImgs.Contains(parts[(int)PART.acc].sprite2D.name))
				{
					if (imgName == basicImgs[(int)PART.set])
					{
						parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(watchImgs[0] + ".png");
					}
					else
					{
						parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(watchImgs[1] + ".png");
					}
					parts[(int)PART.acc].MakePixelPerfect();
					parts[(int)PART.acc].transform.localPosition = watchPos[0];
				}
				parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
				if (parts[(int)PART.set].sprite2D != null) parts[(int)PART.set].MakePixelPerfect();
				break;
			case ShopManager.ITEMTYPE.couple:
				// The couple look takes the set slot and drops any accessory.
				parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
				if (parts[(int)PART.set].sprite2D != null) parts[(int)PART.set].MakePixelPerfect();
				parts[(int)PART.acc].sprite2D = null;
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
            // Both reset to the basic set, and a worn watch switches to the variant drawn over it.
            case ShopManager.ITEMTYPE.couple:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.set] + ".png");
                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();

                if (parts[(int)PART.acc].sprite2D != null && watchImgs.Contains(parts[(int)PART.acc].sprite2D.name))
                {
                    parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(watchImgs[0] + ".png");
                    parts[(int)PART.acc].MakePixelPerfect();
                    parts[(int)PART.acc].transform.localPosition = watchPos[0];
                }
                break;
            default:
                Debug.LogError("It's not Item Type");
                break;
        }
    }

    /// <summary>
    /// The base handles special-pose face 11 and returns false. Other face numbers are zero-based,
    /// so faceNum 2 loads b3_face_3, with the basic face as the fallback.
    /// </summary>
    public override bool setFace(int faceNum)
	{
		if (!base.setFace(faceNum)) return false;
		int num = faceNum + 1;
		Sprite baseSprite = bundle.LoadAsset<Sprite>("b3_face_" + num + ".png");
		if (baseSprite == null)
		{
			baseSprite = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.face] + ".png");
		}
		parts[(int)PART.face].sprite2D = baseSprite;
		if (parts[(int)PART.face].sprite2D != null)
			parts[(int)PART.face].MakePixelPerfect();

		return true;
	}

	public override void SpPose()
	{
        // Saves every slot's sprite, including null, so NmPose can restore by the same index;
        // slots with no mapping are emptied for the pose.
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
        // The watch moves to its special-pose position, and NmPose moves it back.
        parts[(int)PART.acc].transform.localPosition = watchPos[1];
        base.SpPose();
    }

    public override void NmPose()
    {
        // Expects exactly one SpPose before it, so NmPoseTemp holds one sprite per slot; clearing
        // the list readies it for the next SpPose.
        base.NmPose();
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].sprite2D = NmPoseTemp[i];
            parts[i].MakePixelPerfect();
        }
        NmPoseTemp.Clear();
        parts[(int)PART.acc].transform.localPosition = watchPos[0];
    }

    public override void Init()
	{
		// The pose table is read only on the first Init; Dictionary.Add throws if the XML repeats
		// a normal-pose name.
		if (!isInit)
		{
			if (bundle == null)
			{
				bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
			}
			Object res = bundle.LoadAsset<Object>("SpecialPoseMap3.xml");
			List<SpPoseImgTable> lst = XmlParser.Read<SpPoseImgTable>(((TextAsset)res).text, false, false, true);
			for (int i = 0; i < lst.Count; i++)
			{
				SpPoseTable.Add(lst[i].NmPose, lst[i].SpPose);
			}
		}

		// Runs on every Init and clears the accessory, before base.Init finishes setup.
		setDefaultPart(ShopManager.ITEMTYPE.acc);
		base.Init();
	}
}
