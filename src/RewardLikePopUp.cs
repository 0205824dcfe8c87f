/*
 * Shows affection gains for several characters. setRewardLikePopUp must store the parallel
 * character and gain arrays before StartLayer runs. StartLayer clones one icon item per entry into
 * the grid and reveals them one after another. The touch object used to close appears only after
 * the last reveal, and closing goes through the Close animation to Close, which runs the callback
 * once.
 */
using UnityEngine;
using System.Collections;

public class RewardLikePopUp : BCLayer {
    public UIGrid grid;
    public LikePopItem iconItem;
    public UILabel message;
    public GameObject touchObj;

    /// <summary>
    /// ch_Idx is parallel to like and holds one-based character numbers, which is why one is
    /// subtracted when indexing CH_Icon.
    /// </summary>
    int[] ch_Idx;
    int[] like;

    EventDelegate.Callback OnEnd;

    public void setRewardLikePopUp(int[] ch_Idx, int[] like, EventDelegate.Callback OnClose = null)
    {
        this.ch_Idx = ch_Idx;
        this.like = like;
        OnEnd = OnClose;
    }

    IEnumerator delayExcute(EventDelegate.Callback del, float time)
    {
        yield return new WaitForSeconds(time);
        del();
    }

    private void Close()
    {
        base.EndLayer();
        if (OnEnd != null)
        {
            OnEnd();
        }
        OnEnd = null;
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
        // Items are revealed 0.25 s apart, each one rewriting the message with its own gain. With
        // three entries they appear at 0, 0.25 and 0.5 s, so the message ends on the last gain.
        for(int i =0;i<ch_Idx.Length;++i)
        {
            LikePopItem clone = Instantiate(iconItem);
            clone.transform.parent = grid.transform;
            clone.transform.localScale = new Vector3(1f, 1f, 1f);
            clone.transform.localPosition = new Vector3(0f, 0f, 0f);

            clone.setItem(DataTable.CH_Icon[ch_Idx[i]-1], like[i],i);
            clone.name = string.Format("LikePopItem_{0:D5}", i);
            // The gain is copied now because the delegate runs later, when the shared loop
            // variable i has already reached ch_Idx.Length. clone is declared inside the loop, so
            // each delegate already captures its own clone.
            int tmp_like = like[i];
            
            StartCoroutine( delayExcute(
                delegate ()
                {
                    clone.gameObject.SetActive(true);
                    message.text = "호감도 +" + tmp_like + " 상승";
                },
                (i)*0.25f
                ));
        }

        grid.Reposition();
        // Touch is enabled one second after the last reveal. For three entries that is (3 - 1) *
        // 0.25 + 1.0 = 1.5 s; for an empty array it is 0.75 s.
        StartCoroutine(delayExcute(
               delegate ()
               {
                   touchObj.SetActive(true);
               },
               (ch_Idx.Length - 1) * 0.25f + 1.0f
               ));
        AudioController.Play("e_loveup");
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
    }

    public void OnCloseAniEnd()
    {
        Close();
    }
}
