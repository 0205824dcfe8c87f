using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The root of a scene. Holds the open layers and the queue of layers that wait for the previous
/// queued one to close.
/// </summary>
public class BCScene : MonoBehaviour
{
	List<BCLayer> layers = new List<BCLayer>();
	List<BCLayer> waitLayers = new List<BCLayer>();
	BCLayer waitOpen;

	public void AddLayer(BCLayer layer)
	{
		layers.Add(layer);
		layer.parentScene = this;
		layer.StartLayer();
	}

	public void AddWaitLayer(BCLayer layer)
	{
		waitLayers.Add(layer);
		layer.parentScene = this;
		nextWaitLayer();
	}

	public void RemoveLayer(BCLayer layer)
	{
		layers.Remove(layer);
		waitLayers.Remove(layer);
		if (layer == waitOpen)
		{
			waitOpen = null;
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
		waitOpen = null;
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
		if (waitOpen != null || waitLayers.Count == 0)
		{
			return;
		}
		waitOpen = waitLayers[0];
		waitLayers.RemoveAt(0);
		layers.Add(waitOpen);
		waitOpen.StartLayer();
	}
}
