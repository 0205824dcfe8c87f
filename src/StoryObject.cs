/*
 * Gathers the story scene's references, such as dialogue, name tag, backgrounds, phone, alarm,
 * character, choices, illustration and camera shake, so components like PhoneAlarm reach them
 * through one object.
 */
using UnityEngine;

public class StoryObject : MonoBehaviour
{
	public DialogueManager Dialogue;
	public GameObject DialoguePanel;
	public GameObject nameTag;
	public UILabel nameTagLabel;
	public UILabel mentBoxLabel;
	public GameObject SkipBtn;
	public Animator bg;
	public UI2DSprite bg1;
	public UI2DSprite bg2;
	public PhoneAlarm ph_Alarm;
	public Phone phone;
	public StoryCharacter Character;
	public Choice choice;
	public Illust illust;
	public CameraShake camera;
	public GameObject Pow;
}
