/*
 * Shifts the NGUI depth of every widget under this object by one amount so the root widget ends at
 * StartDepth, e.g. StartDepth 10 and a root depth of 3 add 7 to each widget.
 */
using UnityEngine;

public class depthSetting : MonoBehaviour
{
	public int StartDepth;

	public void setDepthP(int p)
	{
		StartDepth = p;
		setDepth();
	}

	public void setDepth()
	{
		int mount = StartDepth;
		UIWidget w = GetComponent<UIWidget>();
		// With no widget here, every depth grows by StartDepth itself.
		if (w != null)
		{
			mount = StartDepth - w.depth;
		}

		addDepth(transform, mount);
	}

	private void addDepth(Transform root, int mount)
	{
		UIWidget w = root.GetComponent<UIWidget>();
		if (w != null)
		{
			w.depth += mount;
		}

		for (int i = 0; i < root.childCount; i++)
		{
			addDepth(root.GetChild(i), mount);
		}
	}
}
