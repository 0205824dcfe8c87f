/*
 * Single-link event popup with a checkbox stored as DataTable.IsEventCheck. The go button opens
 * the store page. Closing follows the Close animation into closePopUP, which shows the main ad
 * icon when in the Main scene and destroys the object.
 */
using UnityEngine;

public class SpecialEventPopUp_1 : BCLayer {
    const string URL = "http://store.example/category/ALL?cp=1";
    public UIToggle checkBox;

    /// <summary>
    /// False only while StartLayer copies the stored flag into the toggle, so a change event fired
    /// by that assignment does not write it back through setCheckbox.
    /// </summary>
    bool isUseMethod = true;

    public void setCheckbox(bool value)
    {
        if (isUseMethod)
        {
            Singleton<DataTable>.Instance.IsEventCheck = value;
        }
    }

    public void GoBtnClicked()
    {
        Application.OpenURL(URL);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        isUseMethod = false;
        checkBox.value = Singleton<DataTable>.Instance.IsEventCheck;
        isUseMethod = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs from the animation end event, so the ad icon reappears only after the popup has
    /// finished closing.
    /// </summary>
    public void closePopUP()
    {
        if (BCSceneManager.Instance.CurrentScene().name == SceneList.Main.ToString())
        {
            Day7ADLib.Instance.ShowADMainIcon();
        }

        base.EndLayer();
        Destroy(this.gameObject);
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        closePopUP();
    }
}
