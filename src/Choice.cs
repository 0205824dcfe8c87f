/*
 * Shows a two- or three-option choice panel. Each setChoice call first resets the button visuals,
 * then fills the labels and activates the panel. setChoice3 also stores the correct answer index
 * and a target index, and the target index selects which answer item is checked in the purchase
 * list. Clicks on an option go to the del callback, and CloseChoice clears del before starting the
 * close animation. If the answer item has been bought, markAnswer highlights the correct option,
 * and AnswerBtnClicked passes markAnswer to the purchase popup as its callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Choice : MonoBehaviour 
{
    public enum TYPE
    {
        normal,
        date
    }
	public delegate void ChoiceDel(int num);

	public UILabel ChoiceLabel_1;
	public UILabel ChoiceLabel_2;
	public UILabel ChoiceLabel_3;
	public GameObject[] ChoiceBtn;
    public GameObject[] marks;
    public GameObject GoldCost;
    public GameObject AnswerBtn;
    public UILabel Cost;
	public Animator anim;
	public ChoiceDel del;

    int targetIdx;
    int Answer;

    /// <summary>
    /// Indexes marks with the ChoiceBtn index, so marks must be at least as long as ChoiceBtn.
    /// </summary>
    void resetBtns()
    {
        for (int i = 0; i < ChoiceBtn.Length; i++)
        {
            ChoiceBtn[i].GetComponent<UISprite>().spriteName = "btn_p2_1_1";
            ChoiceBtn[i].GetComponent<UIButton>().normalSprite = "btn_p2_1_1";
            marks[i].SetActive(false);
        }
        AnswerBtn.SetActive(true);
    }

    /// <summary>
    /// Fills only the labels and visibility; the public overload below calls it after resetBtns so
    /// the reset is not undone.
    /// </summary>
    void setChoice3(string ex1, string ex2, string ex3)
    {
        ChoiceLabel_1.text = ex1;
        ChoiceLabel_2.text = ex2;
        ChoiceLabel_3.text = ex3;
        ChoiceBtn[2].SetActive(true);
        GoldCost.SetActive(false);

        ChoiceBtn[0].GetComponent<UISprite>().spriteName = "btn_p2_1_1";

        gameObject.SetActive(true);
    }
    /// <summary>
    /// targetChIdx must be a key of AnswerItemID, or the dictionary indexer throws. When that item
    /// is already in ItemBuyList, the answer is marked immediately and the buy button hidden.
    /// </summary>
    public void setChoice3(string ex1, string ex2, string ex3, int answer,int targetChIdx)
    {
        resetBtns();
        setChoice3(ex1, ex2, ex3);
        
        targetIdx = targetChIdx;

        Answer = answer;

        Dictionary<int, string> list = Singleton<ShopManager>.Instance.AnswerItemID;

        if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(list[targetChIdx]))
        {      
            AnswerBtn.SetActive(false);
            markAnswer();
        }
    }

    /// <summary>
    /// Answer indexes ChoiceBtn and marks directly, so an answer of 2 highlights the third button
    /// and its mark.
    /// </summary>
    void markAnswer()
    {
        ChoiceBtn[Answer].GetComponent<UISprite>().spriteName = "btn_p2_1_2";
        ChoiceBtn[Answer].GetComponent<UIButton>().normalSprite = "btn_p2_1_2";
        marks[Answer].SetActive(true);
        AnswerBtn.SetActive(false);
    }

    /// <summary>
    /// A cost of 0 or less hides the gold display. Unlike setChoice3, the first button always gets
    /// the highlighted sprite and the answer button is always hidden.
    /// </summary>
    public void setChoice2(string ex1, string ex2,int cost)
    {
        resetBtns();

        ChoiceLabel_1.text = ex1;
        ChoiceLabel_2.text = ex2;
        ChoiceBtn[2].SetActive(false);

        if(cost > 0)
        {
            Cost.text = cost.ToString();
            GoldCost.SetActive(true);
        }
        else
        {
            GoldCost.SetActive(false);
        }
        
        ChoiceBtn[0].GetComponent<UISprite>().spriteName = "btn_p2_1_2";
        ChoiceBtn[0].GetComponent<UIButton>().normalSprite = "btn_p2_1_2";
        AnswerBtn.SetActive(false);

        gameObject.SetActive(true);
    }

	/// <summary>
	/// del is null after CloseChoice, in which case a click only plays the sound.
	/// </summary>
	public void choiceClicked(int num)
    {
        if (del != null)
        {
            del(num);
        }

        AudioController.Play("e_button");
	}

    public void AnswerBtnClicked()
    {
        Singleton<MasterPopUpManager>.Instance.AnswerBuyPopUpOpen(targetIdx, new EventDelegate.Callback(markAnswer));
        AudioController.Play("e_button");
    }

	public void CloseChoice()
    {
		// Cleared before the animation, so clicks during closing reach no handler.
		del = null;
		anim.SetTrigger ("Choice");
	}
}
