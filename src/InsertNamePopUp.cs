using UnityEngine;

/// <summary>
/// Name entry for a new game. OK needs both names; the game then goes on through
/// MainManager.StartGame, which now finds the names and opens the prologue.
/// </summary>
public class InsertNamePopUp : BCLayer {
    public UIInput lastNameInput;
    public UIInput userNameInput;

    /// <summary>
    /// An empty name does nothing, so the pop-up stays open.
    /// </summary>
    public void okBtnClick()
    {
        if (lastNameInput.value == string.Empty || userNameInput.value == string.Empty)
        {
            return;
        }
        Singleton<DataTable>.Instance.LastName = lastNameInput.value;
        Singleton<DataTable>.Instance.UserName = userNameInput.value;
        EndLayer();
    }

    private void close()
    {
        base.EndLayer();
        MainManager.StartGame();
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
