/*
 * Ending selection scene that shows a button for each ending whose like-point threshold has been
 * reached. Awake binds every button to one handler that receives the clicked button. The handler
 * maps the button to an ending index, asks for confirmation, then records the choice and plays the
 * ending.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndingManager : BCScene
{    
    public List<UIButton> endingBtns;

    EndingLogicManager EndingProcess = new EndingLogicManager();

    string commonMes = "을 보러 이동하시겠습니까?";

    private void setEndingPage()
    {
        // Visibility covers only as many buttons as there are thresholds. For example, button 2
        // shows when LikePoint[2] is at least EndingConditionP[2].
        for (int i = 0; i < DataTable.EndingConditionP.Length; i++ )
        {
            endingBtns[i].gameObject.SetActive(Singleton<DataTable>.Instance.LikePoint[i] >= DataTable.EndingConditionP[i]);
        }

        for(int i = 0; i < endingBtns.Count; i++)
        {
			// Each delegate is bound by method name with its own button as the argument, so one
			// handler serves every button.
			EventDelegate temp = new EventDelegate(this, "EndingBtnClick");
            temp.parameters[0] = new EventDelegate.Parameter();
			temp.parameters[0].obj = endingBtns[i];
            temp.parameters[0].expectedType = typeof(UIButton);

			endingBtns[i].onClick.Add(temp);
        }
    }

    public void EndingBtnClick(UIButton from)
    {
        // A button's position in endingBtns is also its ending index, which LoadEnding and the
        // title array use.
        int idx = endingBtns.IndexOf(from);

        Singleton<MasterPopUpManager>.Instance.EndingSelectPopUpOpen(EndingProcess.messages[idx] + commonMes, idx, delegate
        {
            Singleton<DataTable>.Instance.EndingState = MyRoomManager.EndingState.Result;
            Singleton<DataTable>.Instance.EndingSelect = idx;
            EndingProcess.LoadEnding(idx);
        });
        AudioController.Play("e_button");
    }

    void Awake()
    {
        setEndingPage();
    }

    // Use this for initialization
    void Start ()
    {     
        Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true);
        Singleton<MasterPopUpManager>.Instance.setTitleTxt("엔딩 선택");
        baseManager.ActiveBanner(true);
    }


}
