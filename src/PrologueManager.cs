/*
 * Plays one of five prologue scenes chosen by the static pState. It loads the matching prefab from
 * the prologue bundle and assigns the prefab's end callback. For states 1 to 4 the callback sets
 * the story XML path and hooks OnEndDialogue to advance pState and reload this scene, then
 * switches to the Story scene. For state 5 it hooks PrologueEnd instead, which marks the prologue
 * done and moves to MyRoom. pState is static, so it survives each scene replacement and every
 * reload picks up the next state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrologueManager : BCScene
{
    public enum State : int
    {
        State_1 = 0,
        State_2,
        State_3,
        State_4,
        State_5
    }

    /// <summary>
    /// Its ordinal indexes prefabName and also gives the XML file number.
    /// </summary>
    public static State pState;

    private readonly string prefabPath = "PrologueScene/Prefab/";
    private readonly string[] prefabName = { "state_1", "state_2", "state_3", "state_4", "state_5" };

    public CameraShake camera;
    public GameObject skipBtn;

    /// <summary>
    /// Runs as a coroutine; the loaded state stays inactive for half a second before it is shown.
    /// </summary>
    IEnumerator Start()
    {
        Singleton<MasterPopUpManager>.Instance.setTopUI(false,false,false,false);
        baseManager.ActiveBanner(false);
        PrologueState p = LoadState((int)pState);
        p.camera = camera;
        int stateNum = (int)pState;
        // Worked example: State_3 has ordinal 2, giving "prologue_3".
        string xmlFileName = "prologue_" + (stateNum + 1);

        switch (pState)
        {
            case State.State_1:
            case State.State_2:
            case State.State_3:
            case State.State_4:
                p.OnEndState = delegate()
                {
                    DataTable.StoryXmlPath = "StoryScene/xml/Prologue/" + xmlFileName;
                    DialogueManager.ignorePopUpCheck = true;
                    DialogueManager.OnEndDialogue += delegate
                    {
                        // stateNum was captured when the callback was built, so ending State_2 (1)
                        // sets State_3 (2) before the reload.
                        pState = (State)(stateNum + 1);
                        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Prologue.ToString(), null);
                    };

                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), new Dictionary<string, object>() { { "title", "프롤로그" } });
                };
                break;

            case State.State_5:
                p.OnEndState = () =>
                {
                    DataTable.StoryXmlPath = "StoryScene/xml/Prologue/" + xmlFileName;
                    DialogueManager.ignorePopUpCheck = true;
                    DialogueManager.OnEndDialogue += PrologueEnd;

                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), new Dictionary<string, object>() { { "title", "프롤로그" } });
                };
                break;
        }

        yield return new WaitForSeconds(0.5f);

        p.gameObject.SetActive(true);
        // The skip button is visible only when IsPrologue is already set.
        skipBtn.SetActive(Singleton<DataTable>.Instance.IsPrologue);
    }

    /// <summary>
    /// idx must be 0 to 4 to index prefabName. The instance is parented here at zero local position
    /// and unit scale, and left inactive until Start activates it.
    /// </summary>
    PrologueState LoadState(int idx)
    {
        AssetBundle _bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.prologue);
        PrologueState prologue = Instantiate(_bundle.LoadAsset<GameObject>(prefabName[idx] + ".prefab")).GetComponent<PrologueState>();
        prologue.transform.parent = transform;
        prologue.transform.localPosition = new Vector3(0, 0, 0);
        prologue.transform.localScale = new Vector3(1, 1, 1);
        prologue.gameObject.SetActive(false);

        return prologue;
    }

    public void SkipBtnClick()
    {
        PrologueEnd();
        AudioController.Play("e_button");
    }

    /// <summary>
    /// Shared by the skip button and the end of the final dialogue.
    /// </summary>
    void PrologueEnd()
    {
        Singleton<DataTable>.Instance.IsNewGame = false;
        Singleton<DataTable>.Instance.IsPrologue = true;

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.MyRoom.ToString(), null);
    }
}
