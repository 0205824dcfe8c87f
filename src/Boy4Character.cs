/*
 * Dresses a character with body, face, set, top and accessory slots loaded from the character
 * asset bundle. Equipping an accessory or top while the couple look is on first resets the set,
 * and the couple look itself clears the top and the accessory. Face numbers 11 and 12 put the
 * character into the special pose and pick a face that matches the set saved before the pose.
 * SpPose builds the pose by sending each mapped sprite name to the slots whose PART name it
 * contains. NmPose restores the saved sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boy4Character : Character
{
	public enum PART
    {
		body, face, set, top, acc
	};
	static readonly string[] basicImgs = { "b4_body_1", "b4_face_1", "b4_set_1", "", "" };
	const string coupleLookID = "305001";

	/// <summary>
	/// Accessory position in the normal pose (index 0) and in the special pose (index 1).
	/// </summary>
	static readonly Vector3[] accPos = { new Vector3(110f, -124f, 0f), new Vector3(226f, -650f, 0f) };

	const string resPath = "Character/b4/";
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
                if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                    setDefaultPart(ShopManager.ITEMTYPE.couple);

                // Every accessory goes to the normal-pose position, whatever was there before.
                parts[(int)PART.acc].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
				if (parts[(int)PART.acc].sprite2D != null) parts[(int)PART.acc].MakePixelPerfect();
				parts[(int)PART.acc].transform.localPosition = accPos[0];
				break;
			case ShopManager.ITEMTYPE.hair:
				break;
			case ShopManager.ITEMTYPE.bottom:
				break;
			case ShopManager.ITEMTYPE.top:
                if (parts[(int)PART.set].sprite2D != null && Singleton<ShopManager>.Instance.getShopItemData[coupleLookID].equipImg_m == parts[(int)PART.set].sprite2D.name)
                {
                    Debug.Log("default");
                    setDefaultPart(ShopManager.ITEMTYPE.couple);
                }

                parts[(int)PART.top].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
				if (parts[(int)PART.top].sprite2D != null) parts[(int)PART.top].MakePixelPerfect();
				break;
			case ShopManager.ITEMTYPE.set:
				break;
			case ShopManager.ITEMTYPE.couple:
				parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
				if (parts[(int)PART.set].sprite2D != null) parts[(int)PART.set].MakePixelPerfect();
				// The couple look occupies the set slot alone, dropping the top and the accessory.
				parts[(int)PART.top].sprite2D = null;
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
                parts[(int)PART.top].sprite2D = null;
                break;
            case ShopManager.ITEMTYPE.set:
                break;
            // Only the couple reset loads the basic set; resetting the set itself changes nothing
            // in this class.
            case ShopManager.ITEMTYPE.couple:
                parts[(int)PART.set].sprite2D = bundle.LoadAsset<Sprite>(basicImgs[(int)PART.set] + ".png");
                if (parts[(int)PART.set].sprite2D != null)
                    parts[(int)PART.set].MakePixelPerfect();
                break;
            default:
                Debug.LogError("It's not Item Type");
                break;
        }
    }

    /// <summary>
    /// Faces 11 and 12 are handled here rather than in the base. Each enters the special pose if
    /// needed, then reads the set saved in NmPoseTemp, so SpPose must have run first. For example,
    /// face 11 over b4_set_2 loads b4_face_14. These two return false; a normal face returns true.
    /// </summary>
    public override bool setFace(int faceNum)
	{
		if (faceNum == 11)
		{
			if (!isSpPose)
				SpPose();
		    Dictionary<string, string> StrStr = new Dictionary<string, string>
		    {
		        {"b4_set_1", "b4_face_12"},
		        {"b4_set_2", "b4_face_14"}
		    };

		    string result = StrStr[NmPoseTemp[(int) PART.set].name];
			parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(result + ".png");
			if (parts[(int)PART.face].sprite2D != null)
				parts[(int)PART.face].MakePixelPerfect();
			return false;
		}
		else if (faceNum == 12)
		{
			if (!isSpPose)
				SpPose();

            Dictionary<string, string> StrStr = new Dictionary<string, string>
		    {
		        {"b4_set_1", "b4_face_13"},
		        {"b4_set_2", "b4_face_15"}
		    };

            string result = StrStr[NmPoseTemp[(int)PART.set].name];
			parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(result + ".png");
			if (parts[(int)PART.face].sprite2D != null)
				parts[(int)PART.face].MakePixelPerfect();
			return false;
		}

		// Any other face leaves the special pose first, then loads faceNum + 1 (faceNum 0 loads
		// b4_face_1), with the basic face as the fallback.
		if (isSpPose)
			NmPose();

		int num = faceNum + 1;
		Sprite baseSprite = bundle.LoadAsset<Sprite>("b4_face_" + num + ".png");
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
		// All slots are saved and emptied first, so a slot shows in the pose only if some mapped
		// name targets it.
		for (int i = 0; i < parts.Length; i++)
		{
			NmPoseTemp.Add(parts[i].sprite2D);
			parts[i].sprite2D = null;
		}

		for (int i = 0; i < NmPoseTemp.Count; i++)
		{
			if (NmPoseTemp[i] != null && SpPoseTable.ContainsKey(NmPoseTemp[i].name))
			{
				string sppose = SpPoseTable[NmPoseTemp[i].name];
				for (int j = 0; j < parts.Length; j++)
				{
					string sptype = ((PART)j).ToString();
					// Matches on the PART name as a substring: a mapped name containing "top"
					// fills the top slot, and a name containing two part names fills both. A later
					// match overwrites an earlier one.
					if (sppose.Contains(sptype))
					{
						string filepath = string.Format("{0}{1}/{2}", resPath, sptype, sppose);
						parts[j].sprite2D = bundle.LoadAsset<Sprite>(sppose + ".png");
						parts[j].MakePixelPerfect();
					}
				}
			}
		}

		// The accessory stays at its special-pose position until NmPose.
		parts[(int)PART.acc].transform.localPosition = accPos[1];
		base.SpPose();
	}

	public override void NmPose()
	{
		base.NmPose();
		// Restores by index from the list SpPose filled, then empties the list for the next pose.
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i].sprite2D = NmPoseTemp[i];
			parts[i].MakePixelPerfect();
		}
		NmPoseTemp.Clear();
		parts[(int)PART.acc].transform.localPosition = accPos[0];
	}
	
	public override void Init()
	{
		// Reads SpecialPoseMap4.xml only once; a repeated normal-pose name makes Dictionary.Add
		// throw.
		if (!isInit)
		{
			if (bundle == null)
			{
				bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
			}
			Object res = bundle.LoadAsset<Object>("SpecialPoseMap4.xml");
			List<SpPoseImgTable> lst = XmlParser.Read<SpPoseImgTable>(((TextAsset)res).text, false, false, true);
			for (int i = 0; i < lst.Count; i++)
			{
				SpPoseTable.Add(lst[i].NmPose, lst[i].SpPose);
			}
		}

		setDefaultPart(ShopManager.ITEMTYPE.acc);
		base.Init();
	}
}
