/*
 * Drives the permission-consent scene. It picks a language folder from the system language and
 * finds the container and popup objects. It then takes the user from requesting the Android
 * permission, through a check toggle in the popup, to replacing this scene with the intro.
 */
using Day7AdPlugin;
using M_Defines;
using UnityEngine;

public class Permission : BCScene
{
	public Sprite[] checkSprite;

	public Sprite[] startSprite;

	private string Imagepath;

	private GameObject goContain;

	private GameObject goPopup;

	private bool isAgree;

	private void Awake()
	{
		// Any system language other than Korean, Japanese or Thai falls back to the English
		// folder, so German yields Images/privacypolicy/en/.
		string arg = "en";
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			arg = "kr";
			break;
		case SystemLanguage.Japanese:
			arg = "jp";
			break;
		case SystemLanguage.Thai:
			arg = "th";
			break;
		}
		Imagepath = $"Images/privacypolicy/{arg}/";
		goContain = M_Function.FindChildObject(base.gameObject, "Camera", "Panel", "Container");
		UI2DSprite uI2DSprite = M_Function.FindChildComponent<UI2DSprite>(goContain, "2DSprite_Main");
		UI2DSprite uI2DSprite2 = M_Function.FindChildComponent<UI2DSprite>(goContain, "2DSprite_Touch");
		goPopup = M_Function.FindChildObject(base.gameObject, "Camera", "Panel", "Popup");
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void ShowPopup()
	{
		goPopup.SetActive(value: true);
	}

	public void DoOnClickAgree01()
	{
		AndroidInterface.requestPermission();
		ShowPopup();
	}

	public void DoOnClickAgree02()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Intro.ToString());
	}

	public void DoOnClickPrivacy()
	{
		Application.OpenURL("http://admin.provision.example/provision/provision.php?lang=ko");
	}

	public void DoOnClickAgreeCheck()
	{
		// Both sprites are looked up again on every click rather than cached, so the popup
		// hierarchy must keep these child names.
		UI2DSprite uI2DSprite = M_Function.FindChildComponent<UI2DSprite>(goPopup, "2DSprite_Popup", "2D Sprite");
		UI2DSprite uI2DSprite2 = M_Function.FindChildComponent<UI2DSprite>(goPopup, "2DSprite_Popup", "2DSprite_btn");
		isAgree = !isAgree;
		// Index 1 of both sprite arrays is the agreed look and index 0 the unagreed one. The start
		// button's collider is enabled only while agreed, so that button cannot take clicks until
		// the box is checked.
		if (isAgree)
		{
			uI2DSprite.sprite2D = checkSprite[1];
			uI2DSprite2.sprite2D = startSprite[1];
			uI2DSprite2.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			uI2DSprite.sprite2D = checkSprite[0];
			uI2DSprite2.sprite2D = startSprite[0];
			uI2DSprite2.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
