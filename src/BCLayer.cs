using UnityEngine;

/// <summary>
/// A pop-up or panel shown over a scene. The scene starts it; ending it leaves the scene, so the
/// next queued layer can start.
/// </summary>
public class BCLayer : MonoBehaviour
{
	public int groupId;

	public BCScene parentScene { get; set; }

	public virtual void StartLayer()
	{
	}

	public virtual void EndLayer()
	{
		if (parentScene != null)
		{
			parentScene.RemoveLayer(this);
		}
	}
}
