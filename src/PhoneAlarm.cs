/*
 * Shows a phone notification. AlarmOn clears the phone's messages, sets the text, enables the
 * collider and restarts the alarm animation. AlarmClicked advances the dialogue, opens the phone
 * and calls AlarmOff to stop and hide the alarm.
 */
using UnityEngine;

public class PhoneAlarm : MonoBehaviour
{
	public StoryObject obj;
	public Animator AlarmAni;
	public UILabel AlarmLabel;
	public GameObject Notice;
	public AnimatedColor aColor;
	
	public void AlarmOn(string notice)
	{
		obj.phone.deleteAllMessage();
		AlarmLabel.text = notice;
		GetComponent<BoxCollider>().enabled = true;
		Notice.GetComponent<Animator>().enabled = true;
		AlarmAni.enabled = true;
		AlarmAni.Play("PhoneAlarm", -1, 0f);
	}
	
	private void AlarmOff()
	{
		Notice.GetComponent<Animator>().enabled = false;
		Notice.SetActive(false);
		aColor.color = new Color(1f,1f,1f);
		AlarmAni.enabled = false;
		GetComponent<BoxCollider>().enabled = false;
	}
	
	public void AlarmClicked()
	{
		obj.Dialogue.nextDialogue();
		obj.phone.gameObject.SetActive(true);
		AlarmOff();
	}
}
