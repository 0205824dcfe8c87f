using UnityEngine;

/// <summary>
/// One character's icon and affection gain in RewardLikePopUp.
/// </summary>
public class LikePopItem : MonoBehaviour {
    public UISprite icon;
    public UILabel likeLabel;

    /// <summary>
    /// index is not needed here: RewardLikePopUp names and times the items itself.
    /// </summary>
    public void setItem(string iconSpriteName, int like, int index)
    {
        icon.spriteName = iconSpriteName;
        likeLabel.text = "+" + like;
    }
}
