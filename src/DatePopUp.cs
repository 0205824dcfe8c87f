/*
 * Sets up the base spin-off popup, shows the line for the given boy index (read directly by
 * boyIdx, 0 through 4), and on OK either runs OnOk or moves to the Date scene.
 */
using UnityEngine;

public class DatePopUp : SpinOffPopUp
{
    public UILabel mentLabel;

    readonly string[] ments = { "뭐? 멜로 영화? 하여튼 취향하고는.\n그런 게 뭐가 재미있냐?\n아, 참고로 네 명찰 참고로 내가 가지고 있다.\n필요하면 직접 와서 데려가던지.",
    "누나! 나 오늘 맛있는 거 해주면 안돼여?\n왜 밥도 못 먹고 다니냐고여…?\n아~ 그거야 엄마한테 등짝맞고 쫓겨났…\n휴… 몰라여… 맛있는 거 해주기 전까지 말 안 해줄래여.",
    "우리 오랜만에 예전에 우리 다녔던 초등학교 가볼래?\n너랑 꼭 다시 한 번 가보고 싶었어.\n잠깐만… 근데 이 커피는 뭐야? 누가 일부러 놓고 간 것 같은데.\n하…",
    "되게 못해. 너 농구공이랑 싸웠나봐. \n헛살았어. 야구장도 못 가봤다니. \n참고로 내일 좋아 난.\n시간이 될 지 모른다…? 내 야구배트가 어디에 있더라…",
    "센세! 공부 핑계로 나랑 놀깡?♥\n잠깐만, 우리 지금 학교에 갇힌 거임?\n헐… 심지어 전기도 나간 거???\n오마이갓!!! 이게 무슨 '설사가상' 같은 냄새나는 상황? \n엄마야… 근데 방금 지성이 대박 유식했어!"
    };

    public void setDatePopUp(int boyIdx, EventDelegate.Callback OnOk = null, EventDelegate.Callback OnClose = null)
    {
        setSpinOffPopUp(boyIdx, OnOk, OnClose);

        mentLabel.text = ments[boyIdx];
    }

    public override void okBtnClick()
    {
        // OnClose is cleared first, so only OnOk, or the default jump to the Date scene, reacts to
        // this tap.
        OnClose = null;
        if (OnOk != null)
        {
            OnOk.Invoke();
        }
        else
        {
            // With no OnOk, the stored index is handed to DateManager.page before the Date scene
            // replaces the current one.
            DateManager.page = bIdx;
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Date.ToString(), null);
        }

        // The layer is detached from its parent scene now, and CloseSceneEnd is hooked to
        // SceneChageEnd so it runs when the scene change ends.
        if (parentScene != null)
        {
            parentScene.RemoveLayer(this);
            parentScene = null;
        }

        BCSceneManager.Instance.SceneChageEnd += CloseSceneEnd;
        AudioController.Play("e_button");
    }
}
