/*
 * Sizes a speech bubble to its text. The label first grows freely, and if it ends up wider than
 * MaxWidth it is rewrapped at that width. The background is then set to the label size plus
 * AddWidth and AddHeight.
 */
using UnityEngine;

public class MentBubble : MonoBehaviour
{
    public bool OnlyHorizontal = false;  // 横 縦サイズを増やす機能は消します。
    public UISprite mentBg;
    public UILabel mentLabel;
    public int AddWidth = 0;
    public int AddHeight = 0;
    public float MaxWidth = 0;

    public void setMent(string ment)
    {
        mentLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        Vector3 pos = mentBg.transform.localPosition;
        mentLabel.text = ment;
        float x = mentLabel.localSize.x;
        float y = mentLabel.localSize.y;
        if (x > MaxWidth && !OnlyHorizontal )
        {
            Vector3 temp = mentLabel.transform.localPosition;
            mentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            // SetRect moves the label, so its position is saved before and restored after. The
            // height of 1 is then grown by ResizeHeight to fit the text.
            mentLabel.SetRect(0f, 0f, MaxWidth, 1f);
            mentLabel.transform.localPosition = temp;
            x = mentLabel.localSize.x;
            y = mentLabel.localSize.y;
        }
        
        mentBg.SetRect(0f, 0f, x + AddWidth, y + AddHeight);
        mentBg.transform.localPosition = pos;
    }

    public float getBottomY()
    {
        // The bottom is this object's local y minus the background height, e.g. y 100 with height
        // 40 gives 60.
        return (this.transform.localPosition.y - this.mentBg.height);
    }
}
