using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The root of a scene. Holds the open layers and the queue of layers that wait for the previous
/// queued one of their group to close.
/// </summary>
public class BCScene : MonoBehaviour
{
	List<BCLayer> layers = new List<BCLayer>();
	List<BCLayer> waitLayers = new List<BCLayer>();
	List<BCLayer> waitOpen = new List<BCLayer>();

	public void AddLayer(BCLayer layer)
	{
		layers.Add(layer);
		layer.parentScene = this;
		layer.StartLayer();
	}

	public void AddWaitLayer(BCLayer layer)
	{
		if (layer == null)
		{
			return;
		}
		waitLayers.Add(layer);
		layer.parentScene = this;
		nextWaitLayer();
	}

	public void RemoveLayer(BCLayer layer)
	{
		layers.Remove(layer);
		waitLayers.Remove(layer);
		if (waitOpen.Remove(layer))
		{
			nextWaitLayer();
		}
	}

	public bool ContainsLayer(BCLayer layer)
	{
		return layers.Contains(layer) || waitLayers.Contains(layer);
	}

	public int GetLayerCount()
	{
		return layers.Count;
	}

	public void ClearLayer()
	{
		foreach (BCLayer layer in layers.Concat(waitLayers))
		{
			if (layer != null)
			{
				Destroy(layer.gameObject);
			}
		}
		layers.Clear();
		waitLayers.Clear();
		waitOpen.Clear();
	}

	/// <summary>
	/// The back key closes the layer opened last.
	/// </summary>
	internal void EndTopLayer()
	{
		layers[layers.Count - 1].EndLayer();
	}

	public virtual void StartWithData(Dictionary<string, object> datas)
	{
	}

	public virtual void EndScene()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
	}

	void nextWaitLayer()
	{
		BCLayer next = waitLayers.FirstOrDefault(wait => !waitOpen.Exists(open => open != null && open.groupId == wait.groupId));
		if (next == null)
		{
			return;
		}
		waitLayers.Remove(next);
		waitOpen.Add(next);
		layers.Add(next);
		next.StartLayer();
		nextWaitLayer();
	}
}
