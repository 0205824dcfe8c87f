/*
 * Shows a rival notice before continuing. setRivalCheckPopUp maps a comp index to one of three
 * prefabs under PopUp/RivalCheck, places a copy on the panel and stores an optional callback. Just
 * Go runs that callback immediately and then closes. Style Check sends the scene manager a
 * pop-by-name action for MyRoom and then closes. Both buttons close through the Close animation.
 */
using UnityEngine;

public class RivalCheckPopUp : BCLayer {
    const string resPath = "PopUp/RivalCheck/";
    public Transform panel;

    EventDelegate.Callback OnJustGo;

    public void setRivalCheckPopUp(int compNum, EventDelegate.Callback OnOk = null)
    {
        // The callback is stored before the index is checked.
        OnJustGo = OnOk;
	    string imgName = string.Empty;

        // An unknown compNum is logged and returns early, so the panel stays empty while the
        // callback is still stored.
        switch (compNum)
        {
            case (int)DataTable.Comp_Idx.COMP_1:
                imgName = "b1";
                break;
            case (int)DataTable.Comp_Idx.COMP_3:
                imgName = "b3";
                break;
            case (int)DataTable.Comp_Idx.COMP_245:
                imgName = "b245";
                break;
            default :
                Debug.LogError("RivalCheckPopUp setRivalCheckPopUp Error compNum : " + compNum);
                return;
        }
        Transform clone = Instantiate(Resources.Load<Transform>(resPath + imgName));
        // Scale and position are reset after parenting so the copy sits at the panel's origin at
        // unit size.
        clone.parent = panel;
        clone.localScale = new Vector3(1f, 1f, 1f);
        clone.localPosition = new Vector3(0f, 0f, 0f);
    }

    private void close()
    {
        base.EndLayer();
        // Dropped here without running; only JustGoClicked invokes it.
        OnJustGo = null;
        Destroy(gameObject);
    }

    public override void StartLayer()
    {
        base.StartLayer();
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
    }

    public void OnCloseAniEnd()
    {
        close();
    }

    public void JustGoClicked()
    {
        if(OnJustGo != null)
        {
            OnJustGo();
        }
        EndLayer();
    }

    public void StyleCheckClicked()
    {
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.MyRoom.ToString());
        EndLayer();
    }
}
