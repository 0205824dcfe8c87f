using UnityEngine;

/// <summary>
/// Room picker: one button per boy (index 0 to 4) opens his room over the current scene.
/// </summary>
public class HisRoomPopUp : BCLayer {

    public void boyBtnClick(int idx)
    {
        DataTable.hisRoomBoyIdx = idx;
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.HisRoom.ToString());
        EndLayer();
    }

    private void close()
    {
        base.EndLayer();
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
