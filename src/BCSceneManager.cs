using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene stack. Only the top scene is loaded; the scenes below wait on the stack by name and
/// are loaded again, with a fresh Awake and Start and no data, when the scenes above them are
/// popped. Changes run one after another: each raises SceneChageStart, waits sceneChageStartDelay,
/// unloads the top scene, loads the new top, hands it the data and raises SceneChageEnd.
/// </summary>
public class BCSceneManager : MonoBehaviour
{
	public enum ACTION
	{
		ACTION_PUSH,
		ACTION_POP,
		ACTION_REPLACE,
		ACTION_INSERT,
		ACTION_POPFORNAME,
		ACTION_BACKKEY
	}

	public class SceneInfo
	{
		public string name;
		public GameObject scene;
	}

	static BCSceneManager instance;

	public static BCSceneManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("BCSceneManager").AddComponent<BCSceneManager>();
			}
			return instance;
		}
	}

	public event Action<string> SceneChageStart;
	public event Action<string> SceneChageEnd;
	public event Action Exit;
	public float sceneChageStartDelay;

	List<SceneInfo> stack = new List<SceneInfo>();
	Queue<IEnumerator> changes = new Queue<IEnumerator>();

	/// <summary>
	/// INSERT takes the anchor scene and then the scene to push; the other actions take the scene
	/// and its data.
	/// </summary>
	public void Action(ACTION action, string name = null, object nameOrData = null, Dictionary<string, object> data = null)
	{
		if (action == ACTION.ACTION_BACKKEY)
		{
			BackKey();
			return;
		}
		if (action == ACTION.ACTION_INSERT)
		{
			changes.Enqueue(Change(action, (string)nameOrData, name, data));
		}
		else
		{
			changes.Enqueue(Change(action, name, null, nameOrData as Dictionary<string, object>));
		}
		if (changes.Count == 1)
		{
			StartCoroutine(RunChanges());
		}
	}

	public SceneInfo CurrentScene()
	{
		return stack.Count > 0 ? stack[stack.Count - 1] : new SceneInfo();
	}

	IEnumerator RunChanges()
	{
		while (changes.Count > 0)
		{
			yield return StartCoroutine(changes.Peek());
			changes.Dequeue();
		}
	}

	IEnumerator Change(ACTION action, string name, string anchor, Dictionary<string, object> data)
	{
		int keep = stack.Count;
		if (action == ACTION.ACTION_POP || action == ACTION.ACTION_REPLACE)
		{
			keep--;
		}
		else if (action == ACTION.ACTION_INSERT || action == ACTION.ACTION_POPFORNAME)
		{
			string until = action == ACTION.ACTION_INSERT ? anchor : name;
			keep = stack.FindLastIndex(info => info.name == until) + 1;
		}
		bool load = action == ACTION.ACTION_PUSH || action == ACTION.ACTION_REPLACE || action == ACTION.ACTION_INSERT;
		string target = load ? name : keep > 0 ? stack[keep - 1].name : null;

		if (SceneChageStart != null)
		{
			SceneChageStart(target);
		}
		yield return new WaitForSeconds(sceneChageStartDelay);

		if (stack.Count > 0)
		{
			SceneManager.UnloadSceneAsync(CurrentScene().name);
			CurrentScene().scene = null;
		}
		stack.RemoveRange(keep, stack.Count - keep);
		if (load)
		{
			stack.Add(new SceneInfo { name = name });
		}
		if (target != null)
		{
			SceneManager.LoadScene(target, LoadSceneMode.Additive);
			foreach (GameObject root in SceneManager.GetSceneByName(target).GetRootGameObjects())
			{
				if (root.GetComponent<BCScene>() != null)
				{
					CurrentScene().scene = root;
					root.GetComponent<BCScene>().StartWithData(data);
				}
			}
		}
		if (SceneChageEnd != null)
		{
			SceneChageEnd(target);
		}
	}

	/// <summary>
	/// Closes the top layer, else ends the scene, else asks to leave the game.
	/// </summary>
	void BackKey()
	{
		GameObject root = CurrentScene().scene;
		if (root == null)
		{
			return;
		}
		BCScene scene = root.GetComponent<BCScene>();
		if (scene.GetLayerCount() > 0)
		{
			scene.EndTopLayer();
		}
		else if (stack.Count > 1)
		{
			scene.EndScene();
		}
		else if (Exit != null)
		{
			Exit();
		}
	}
}
