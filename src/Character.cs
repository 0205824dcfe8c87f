/*
 * Base for dressable characters: holds the sprite slots and the asset bundle, tracks special-pose
 * state, and registers equipable characters with ShopManager until they are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
	public int chIdx = 0;
	public bool isEquipableCharacter = false;
	public Vector3[] positions = new Vector3[3];
	protected const string xmlpath = "Character/xml/";
	/// <summary>
	/// One sprite widget per slot, indexed by the subclass's PART enum.
	/// </summary>
	public UI2DSprite[] parts;

	protected AssetBundle bundle;
	protected bool isSpPose = false;
	protected bool isInit = false;

	public virtual void setPartByItem(ShopManager.ITEMTYPE part, string imgName){}

	public virtual void setDefaultPart(ShopManager.ITEMTYPE part){}

	public virtual bool setFace(int faceNum)
	{
		// Face 11 enters the special pose and returns false, so overrides stop there; any other
		// face leaves the special pose and returns true.
		if (faceNum == 11)
		{
			if (!isSpPose)
				SpPose();
			return false;
		}

		if (isSpPose)
			NmPose();

		return true;
	}

	public virtual void SpPose()
	{
		Debug.Log("CharacterSpPose");
		isSpPose = true;
	}

	public virtual void NmPose()
	{
		isSpPose = false;
	}

	public virtual void Scar(int num)
	{
	}

	public virtual void Init()
	{
		// Runs once: registers with ShopManager's list for chIdx and gives every part the same
		// shader.
		if (!isInit)
		{
			if (bundle == null)
			{
				bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
			}
			if (isEquipableCharacter)
			{
				Singleton<ShopManager>.Instance.mainCharacters[chIdx].Add(this);
				Singleton<ShopManager>.Instance.characterUpdate(this);
                Debug.Log("shopHero:" + Singleton<ShopManager>.Instance.mainCharacters[0].Count);
            }

			Shader s = Shader.Find("Unlit/Transparent Colored");
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i].shader = s;
			}
			isInit = true;
		}
	}

	public virtual void Awake()
	{
		if (!isInit) Init();
	}

    public virtual void OnDestroy()
    {
        // Unregisters only while the ShopManager still exists, then empties every slot.
        if (isEquipableCharacter && Singleton<ShopManager>.Instance != null)
            Singleton<ShopManager>.Instance.mainCharacters[chIdx].Remove(this);
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].sprite2D = null;
        }
    }
}
