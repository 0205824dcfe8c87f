/*
 * Chat bubble for another character, with icon, name and text; getBottomY adds the bubble's own
 * bottom to this object's local y.
 */
using UnityEngine;

public class boyMessage : MonoBehaviour
{
	public MentBubble message;
	public UISprite icon;
	public UILabel name;

	public void setBoyMessage(string iconName, string name, string message)
	{
		icon.spriteName = iconName;
		this.name.text = name;
		this.message.setMent(message);
	}

	public float getBottomY()
	{
		return transform.localPosition.y + message.getBottomY();
	}
}
