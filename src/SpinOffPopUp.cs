/*
 * Popup that shows a character picked by index and, on confirm, stores that index and runs the
 * caller's OnOk or else replaces the scene with HisRoom. EndLayer only plays the "Close"
 * animation. Close runs through OnCloseAniEnd or after a scene change ends, and it ends the layer,
 * calls OnClose and destroys the object.
 */
using UnityEngine;

public class SpinOffPopUp : BCLayer
{
	public UI2DSprite[] character;
	protected int bIdx;	
	protected EventDelegate.Callback OnOk;
	protected EventDelegate.Callback OnClose;
	

	public void setSpinOffPopUp(int boyIdx, EventDelegate.Callback OnOk = null, EventDelegate.Callback OnClose = null)
	{
		AssetBundle bundle = GameBundleManager.BundleLogic.getAssetBundle (GameBundleManager.BundleName.character);

		this.bIdx = boyIdx;

		string[] pics = { "b_p16_1", "b_p16_2", "b_p16_3", "b_p16_4", "b_p16_5" };

		string charPath = "Character/Standing/";


		for(int i =0; i < this.character.Length; ++i)
		{
			// boyIdx indexes the five names in pics, so it must be 0 to 4; every slot gets the
			// same sprite.
			this.character[i].sprite2D = bundle.LoadAsset<Sprite>(pics[boyIdx]+".png");
			this.character[i].MakePixelPerfect();
		}
			


		this.OnOk = OnOk;
		this.OnClose = OnClose;
	}



	public virtual void okBtnClick()
	{
		DataTable.hisRoomBoyIdx = bIdx;
		// Clearing OnClose keeps the later Close from calling it after a confirm.
		OnClose = null;
		if(OnOk != null)
		{
			OnOk();
			//okcb not close
		}
		else
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.HisRoom.ToString());
		}
		BCSceneManager.Instance.SceneChageEnd+=CloseSceneEnd;
		AudioController.Play ("e_button");
	}

	protected void CloseSceneEnd(string scene)
	{
		Debug.Log ("close");
		BCSceneManager.Instance.SceneChageEnd-=CloseSceneEnd;
		Close ();
	}


	private void Close()
	{
		BCSceneManager.Instance.SceneChageEnd-=CloseSceneEnd;
		// base.EndLayer runs BCLayer's version, not this class's override, so the close animation
		// is not replayed.
		base.EndLayer();
		if(OnClose != null)
		{
			OnClose();
		}

		for(int i =0; i < this.character.Length; ++i)
		{
			this.character [i] = null;
		}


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


}
