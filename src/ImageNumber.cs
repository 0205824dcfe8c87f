/*
 * Draws an integer as a row of digit sprites. It destroys the grid's old children, makes one copy
 * of the template per character of num.ToString() with the sprite named namePattern plus that
 * character, then repositions the grid.
 */
using UnityEngine;

public class ImageNumber : MonoBehaviour
{
    public UIGrid grid;
    public UISprite number;
    public string namePattern = string.Empty;

    public void setNumber(int num)
    {
        NGUITools.DestroyChildren(grid.transform);
        string str = num.ToString();
        for (int i = 0; i < str.Length; i++)
        {
            UISprite tempBack = (UISprite)GameObject.Instantiate(number);
            tempBack.transform.parent = grid.transform;
            tempBack.transform.localScale = new Vector3(1f, 1f, 1f);
            tempBack.transform.localPosition = new Vector3(0f, 0f, 0f);
            tempBack.spriteName = namePattern + str[i];
            // Zero-padded names such as number_00002 keep digits in order when the grid sorts by
            // name. A negative number also produces a sprite for its minus sign.
            tempBack.name = string.Format("number_{0:D5}", i);
            tempBack.gameObject.SetActive(true);
        }
        grid.Reposition();
    }
}
