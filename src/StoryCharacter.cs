/*
 * Places a story character prefab under one of three anchors (LEFT, CENTER, RIGHT), loading it
 * from the character asset bundle opened in Awake. It also plays animator states for appearing and
 * moving. The public loadCharacter takes a 1-based index and skips loading when index and position
 * match the last load; otherwise it clears every anchor first. The loaded Character is kept so
 * setCharacterFace and ScarOnCharacter can call Init and change it, which needs a prior successful
 * load.
 */
using UnityEngine;

public class StoryCharacter : MonoBehaviour
{
	public const string resPath = "Character/Prefab/";

	public enum POS
	{
		LEFT,
		CENTER,
		RIGHT
	}

	public Transform[] Positions;
		
	private Character character;
	private AssetBundle bundle;
	/// <summary>
	/// Index and position of the last load; deleteAllCharacter resets both to 0.
	/// </summary>
	private int prevIdx = 0;
	private int prevPos = 0;
	
	void Awake()
	{
		bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);
	}

	private void loadCharacter(int chIdx, POS position)
	{
		Debug.Log("loadCharacter2");
		if(chIdx < 0 || chIdx >= DataTable.chPrefabName.Length)
		{
			Debug.LogError("StoryCharacter loadCharacter error chIdx : " + chIdx);
			return;
		}
		// An empty prefab name loads nothing and leaves the kept character unchanged.
		if(DataTable.chPrefabName[chIdx] != string.Empty)
		{
			int index = (int)position;

			NGUITools.DestroyChildren(Positions[index]);
			GameObject obj = bundle.LoadAsset<GameObject>(DataTable.chPrefabName[chIdx] + ".prefab");
			// The bundle asset is set inactive so the clone is created inactive and is parented,
			// scaled and placed at character.positions[index] before it becomes active.
			obj.SetActive(false);
			GameObject clone = Instantiate(obj) as GameObject;
			character = clone.GetComponent<Character>();
			clone.transform.parent = Positions[index];
			clone.transform.localScale = Vector3.one;
			clone.transform.localPosition = character.positions[index];
			clone.SetActive(true);	
		}
	}

	public void loadCharacter(int chIdx, int position)
	{
		Debug.Log("loadCharacter1");
		if(position < 0 || position > 2)
		{
			Debug.LogError("StoryCharacter loadCharacter error position : " + position);
			return;
		}
		// Example: loadCharacter(3, 1) twice loads chPrefabName[2] at CENTER once; a later
		// loadCharacter(3, 2) clears all anchors and loads it at RIGHT.
		if( prevIdx != chIdx || prevPos != position)
		{
			deleteAllCharacter();
			loadCharacter(chIdx-1, (POS)position);
			prevIdx = chIdx;
			prevPos = position;
		}
	}


	public void setCharacterFace(int face)
	{	
		Debug.Log("setFace");
		character.Init();
		character.setFace(face);
	}

	public void ScarOnCharacter(int scarType)
	{
		character.Init();
		character.Scar(scarType);
	}

	public void CharacterAppearAni(int position)
	{
		if(position < 0 || position > 2)
		{
			Debug.LogError("StoryCharacter CharacterAppearAni error position : " + position);
			return;
		}
		switch((POS)position)
		{
		case POS.LEFT:
			GetComponent<Animator>().Play("CharacterAppearLeft");
			break;
		case POS.CENTER:
			GetComponent<Animator>().Play("CharacterAppearCenter");
			break;
		case POS.RIGHT:
			GetComponent<Animator>().Play("CharacterAppearRight");
			break;
		}
	}
	/// <summary>
	/// Only LEFT (0) and RIGHT (2) play a move; CENTER (1) logs an error.
	/// </summary>
	public void CharacterMoveAni(int direction)
	{
		if(direction < 0 || direction > 2)
		{
			Debug.LogError("StoryCharacter CharacterAppearAni error direction : " + direction);
			return;
		}
		POS dir = (POS)direction;
		switch(dir)
		{
		case POS.LEFT:
			GetComponent<Animator>().Play("CharacterMoveLeft");
			break;
		case POS.RIGHT:
			GetComponent<Animator>().Play("CharacterMoveRight");
			break;
		default:
			Debug.LogError("StoryCharacter CharacterAppearAni error direction(POS) : " + dir.ToString());
			break;
		}
	}
	public void deleteAllCharacter()
	{
		for(int i = 0; i < Positions.Length; i++)
		{
			if(Positions[i].childCount > 0)
			{
				NGUITools.DestroyChildren(Positions[i]);
			}
		}
		prevIdx = 0;
		prevPos = 0;
	}
}
