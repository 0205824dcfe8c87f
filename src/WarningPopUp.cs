/*
 * Warning popup showing a tag and a message; EndLayer plays "Close", and OnCloseAniEnd ends the
 * layer, runs the close callback once and destroys the object.
 */
using UnityEngine;

public class WarningPopUp : BCLayer 
{
	public GameObject tagObj;
	public UILabel tag;
	public UILabel message;

	private EventDelegate.Callback OnEnd;

	private void Close()
	{
		base.EndLayer();
		if(OnEnd != null)
		{
			OnEnd();
		}
		OnEnd = null;
		GameObject.Destroy(this.gameObject);
	}

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);
	}

	public override void EndLayer()
	{
		base.GetComponent<Animator>().Play("Close");
	}

	public void OnCloseAniEnd()
	{
		this.Close();
	}

	public void setWarningPopUp(string tag, string message, EventDelegate.Callback OnClose = null)
	{
		// Only an exactly empty tag hides tagObj; null or other text leaves its active state as it
		// is.
		if(tag == string.Empty)
		{
			tagObj.SetActive(false);
		}
		this.tag.text = tag;
		this.message.text = message;
		this.OnEnd = OnClose;
	}

}
