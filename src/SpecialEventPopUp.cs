/*
 * Popup with three external links. Each button marks its slot in DataTable.SpecialEventMark and
 * opens a page, and when the app resumes from a pause, the last clicked slot's mark is shown.
 * Closing plays the Close animation, and closePopUP then shows the main-screen ad icon if the
 * current scene is Main and destroys the object.
 */
using UnityEngine;

public class SpecialEventPopUp : BCLayer {
    const string KasURL = "https://story.example/ch/studio/post1";
    const string twitURL = "https://twitter.example/studio/status/1";
    const string faceURL = "https://facebook.example/studio/posts/1";

    /// <summary>
    /// Indexed together with SpecialEventMark and eventNumber, so it needs at least three entries
    /// for the buttons and no more than SpecialEventMark has.
    /// </summary>
    public GameObject[] marks;

    /// <summary>
    /// -1 means no link is waiting to be marked on resume.
    /// </summary>
    int eventNumber = -1; // 0 = 카스, 1 = 트위터, 2 = 페이스북

    public void kasBtnClicked()
    {
        Singleton<DataTable>.Instance.SpecialEventMark[0] = true;
        eventNumber = 0;
        Application.OpenURL(KasURL);
    }

    public void twitBtnClicked()
    {
        Singleton<DataTable>.Instance.SpecialEventMark[1] = true;
        eventNumber = 1;
        Application.OpenURL(twitURL);
    }

    public void faceBtnClicked()
    {
        Singleton<DataTable>.Instance.SpecialEventMark[2] = true;
        eventNumber = 2;
        Application.OpenURL(faceURL);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        // Reset so that a resume not caused by a link click changes nothing.
        eventNumber = -1;
        for(int i=0;i<marks.Length;++i)
        {
            marks[i].SetActive(Singleton<DataTable>.Instance.SpecialEventMark[i]);
        }
        this.gameObject.SetActive(true);
    }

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

    /// <summary>
    /// Opening a URL on mobile usually sends the app to the background. On resume the pending slot
    /// is cleared before CompleteEvent, so a second resume does not repeat it. For example, after
    /// twitBtnClicked eventNumber is 1, so resuming shows marks[1] and sets eventNumber back to -1.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {

        }
        else
        {
            if(eventNumber > -1)
            {
                int tmp = eventNumber;
                eventNumber = -1;
                CompleteEvent(tmp);
            }
        }
    }

    void CompleteEvent(int number)
    {
        marks[number].SetActive(true);
    }
}
