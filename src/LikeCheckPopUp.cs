/*
 * Fills each affection label from DataTable.LikePoint when the layer starts; closing plays Close,
 * and OnCloseAniEnd then ends the layer and destroys it.
 */
using UnityEngine;

/// <summary>
/// Shows each boy's affection; likeLabel is in boy order, 0 to 4.
/// </summary>
public class LikeCheckPopUp : BCLayer {
    public UILabel[] likeLabel;

    private void close()
    {
        base.EndLayer();
        Destroy(this.gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        // The loop runs over the labels, so LikePoint needs at least as many entries as likeLabel
        // has.
        for (int i = 0; i < likeLabel.Length; ++i)
        {
            likeLabel[i].text = Singleton<DataTable>.Instance.LikePoint[i].ToString();
        }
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
