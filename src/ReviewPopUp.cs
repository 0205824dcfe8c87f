/*
 * Review request popup. The review button sets IsReview in DataTable, starts the Close animation
 * and opens the shared URL. Both buttons close through the animation end event, which ends the
 * base layer and destroys the object.
 */
using UnityEngine;

public class ReviewPopUp : BCLayer {
    public static readonly int revGold = 100;
    public UILabel goldLabel;

    public void reviewBtnClick()
    {
        Singleton<DataTable>.Instance.IsReview = true;
        EndLayer();
        
        Application.OpenURL(GoldEventPopUp.Shared_URL   );
    }

    public void cancelBtnClick()
    {
        EndLayer();
    }

    private void close()
    {
        base.EndLayer();
        Destroy(this.gameObject);
    }

    void Start()
    {
        // Shows the amount with a plus sign: revGold 100 appears as "+100". No gold is granted in
        // this class.
        goldLabel.text = "+" + revGold;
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
