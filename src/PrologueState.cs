/*
 * Plays one prologue animation that the player advances by touch. checkPoints holds normalized
 * animation times; they come from an XML file in the prologue bundle in Awake, or are recorded by
 * checkTime. Each accepted touch jumps the animator to the next checkpoint, then locks input for
 * half a second. StateEnd jumps to the end of the clip and fires OnEndState once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrologueState : MonoBehaviour 
{
    public Animator anim;
    public EventDelegate.Callback OnEndState;
    public int Step;
    public CameraShake camera;
    bool touchLock;
    
    private string xmlPath = "PrologueScene/xml/";
    public string xmlFile = string.Empty;
    public List<float> checkPoints = new List<float>();
    public class Point
    {
        public float point;
    }

    public string stateName = string.Empty;
    /// <summary>
    /// Worked example with Step at 0 and 3 checkpoints: the first touch makes Step 1 and plays from
    /// checkPoints[0] plus 0.002. After the third checkpoint, touches only restart the lock.
    /// </summary>
    public void OnTouch()
    {
        if(!touchLock)
        {
			if (nextStep()) 
			{
				anim.Play(stateName, 0, checkPoints [Step - 1] + 0.002f);
			}
			
            StartCoroutine(touchDelay(0.5f));
        }
    }
	
    IEnumerator touchDelay(float time)
    {
        touchLock = true;
        yield return new WaitForSeconds(time);
        touchLock = false;
    }
	
    public bool nextStep()
    {
        Step++;
        Debug.Log(Step);
        if (Step <= checkPoints.Count)
            return true;
        return false;
    }

    public void StateEnd()
    {
        Debug.Log("end"); 
        anim.Play(stateName, 0, 1);
        // Cleared after the call, so a repeated end event does nothing.
        if (OnEndState != null)
        {
            OnEndState();
            OnEndState = null;
        }
    }

    /// <summary>
    /// Records the current normalized time of layer 0 as the next checkpoint.
    /// </summary>
    public void checkTime()
    {
        checkPoints.Add(anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    public void ShakeCamera()
    {
        camera.shake = 0.3f;
        camera.enabled = true;
    }

    void Awake()
    {
        // An empty xmlFile keeps the checkpoints set on the component; otherwise the loaded list
        // replaces them.
        if (xmlFile != string.Empty)
        {
            AssetBundle _bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.prologue);
            Object xml = _bundle.LoadAsset<Object>(xmlFile + ".xml");

            List<Point> list = XmlParser.Read<Point>(((TextAsset)xml).text, false, false, true);
            checkPoints.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                checkPoints.Add(list[i].point);
            }
        }
    }

    public void PlayAudio(string ID)
    {
        AudioController.Play(ID);
    }

    public void PlayAudioMusic(string ID)
    {
        AudioController.PlayMusic(ID);
    }

    public void StopMusic()
    {
        AudioController.StopMusic();
    }
}
