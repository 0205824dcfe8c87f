using UnityEngine;

/// <summary>
/// Gold event pop-up; also holds the store and SNS settings the share panels use.
/// </summary>
public class GoldEventPopUp : BCLayer {
    /// <summary>
    /// Sizes DataTable.IsCompleteEvent, one flag per event.
    /// </summary>
    public const int EventCount = 4;
    public static string Shared_URL = "https://store.example/apps/sample-studio";
    public static string FaceBook_Icon_URL = "https://store.example/apps/sample-studio/icon.png";

    public static bool IsTwitterAuntifivated { get; set; }

    public static bool IsFacebookAuntifivated
    {
        get { return SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn; }
    }

    private void close()
    {
        base.EndLayer();
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        close();
    }
}
