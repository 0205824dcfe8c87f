/*
 * Runs the story scene on top of BCScene. StartWithData queues story strings into the
 * DialogueManager and sets the top bar title. EndScene asks for confirmation before base.EndScene,
 * and popUpCheck pops the scene once dialogue has ended with no layers open. While enabled, it
 * clears the current scene's layers whenever a scene change starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoryManager : BCScene
{
	public DialogueManager dialogue;

	public void popUpCheck()
	{
		// Pops only when all three hold; the static ignorePopUpCheck flag suppresses the pop.
		if(dialogue.IsEndDialogue && GetLayerCount() < 1 && !DialogueManager.ignorePopUpCheck)
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP, null, null);
		}
	}

	public override void StartWithData ( Dictionary< string, object > datas)
	{
		Debug.Log("StartWithData");
		if(datas == null)
			return;
		if(datas.ContainsKey("storys"))
		{
			// The "storys" entry must be a string array, because the cast fails on any other type.
			dialogue.EnqueueStorys((string[])datas["storys"]);
		}
		if(datas.ContainsKey("title"))
		{
			Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true);
			Singleton<MasterPopUpManager>.Instance.setTitleTxt(datas["title"].ToString());
		}
		if(datas.ContainsKey("delegate"))
		{
			EventDelegate.Callback callback = (EventDelegate.Callback)datas["delegate"];
		}
	}

	public override void EndScene()
	{
		// base.EndScene is passed as the confirm action, so the scene ends only if the player
		// confirms.
		Singleton<MasterPopUpManager>.Instance.OkCancelPopOpen("이야기를 종료하시겠습니까?", "", "확인", "취소", base.EndScene);
	}
	
	void OnEnable()
	{
		BCSceneManager.Instance.SceneChageStart += popupClear;
	}

	void Start ()
	{
		baseManager.ActiveBanner(true);
		AudioController.GetCategory("Music").Volume = 1f;
	}

	void OnDisable()
	{
		BCSceneManager.Instance.SceneChageStart -= popupClear;
	}

	private void popupClear(string sceneName)
	{
		BCSceneManager.SceneInfo info = BCSceneManager.Instance.CurrentScene();
		if(info.scene != null)
		{
			info.scene.GetComponent<BCScene>().ClearLayer();
			Debug.Log("scene Clear");
		}
	}
}
