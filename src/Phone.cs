/*
 * Builds a chat-style message list. Each bubble is instantiated under list 10 units below the
 * previous bubble's bottom. The player's bubbles go on the right, others on the left, and lastPosY
 * tracks the running bottom. After each add, the list slides up if the new bubble reaches past
 * viewBottom. deleteAllMessage resets list, scroll view and lastPosY for a fresh conversation.
 */
using UnityEngine;

public class Phone : MonoBehaviour
{
	private const float leftX = -235;
	private const float rightX = 235;
	private const float deListPosY = 339;
	private const float scrollPosY = -464;
	public MentBubble myMessage;
	public boyMessage bMessage;
	public Transform list;
	public Transform viewBottom;
	public Transform ScrollView;

	private float lastPosY = 0f;

	private void addMyMessage(string message)
	{
		MentBubble phoneMent = Instantiate(myMessage) as MentBubble;
		phoneMent.transform.parent = list;
		phoneMent.transform.localScale = Vector3.one;
		phoneMent.transform.localPosition = new Vector3(rightX, lastPosY - 10, 0);
		phoneMent.setMent(message);
		lastPosY = phoneMent.getBottomY();

		// Parenting viewBottom to list puts its localPosition in list space to compare with
		// lastPosY. It goes back to the phone before the list moves so it stays fixed. For
		// example, a bottom at -500 and lastPosY -620 move the list up 120.
		viewBottom.parent = list;
		if(lastPosY < viewBottom.localPosition.y)
		{
			float move = viewBottom.localPosition.y - lastPosY;
			viewBottom.parent = transform;
			list.localPosition += new Vector3(0, move, 0);
		}
	}

	private void addSomeoneMessage(string iconName, string name, string message)
	{
		boyMessage boyMess = Instantiate(bMessage) as boyMessage;
		boyMess.transform.parent = list;
		boyMess.transform.localScale = Vector3.one;
		boyMess.transform.localPosition = new Vector3(leftX, lastPosY - 10, 0);
		boyMess.setBoyMessage(iconName, name, message);
		lastPosY = boyMess.getBottomY();

		viewBottom.parent = list;
		if(lastPosY < viewBottom.localPosition.y)
		{
			float move = viewBottom.localPosition.y - lastPosY;
			viewBottom.parent = transform;
			list.localPosition += new Vector3(0, move, 0);
		}
	}

	public void addMessage(string message)
	{
		addMyMessage(message);
	}

	public void addMessage(string name, string message, int ch_idx)
	{
		// ch_idx is 1-based: 1 reads CH_Icon[0]; anything below 1 logs and adds no message.
		if(ch_idx < 1)
		{
			Debug.LogError("Phone addMessage : ch_idx Error : " + ch_idx);
			return;
		}
		addSomeoneMessage(DataTable.CH_Icon[ch_idx-1], name, message);
	}

	public void deleteAllMessage()
	{
		// Detaches viewBottom first, because after an add that did not scroll it is still a child
		// of list and the loop would destroy it.
		viewBottom.parent = transform;
		for(int i = list.childCount-1; i >= 0; i--)
		{
			Destroy(list.GetChild(i).gameObject);
		}
		list.localPosition = new Vector3(0, deListPosY, 0);
		ScrollView.localPosition = new Vector3(0, scrollPosY, 0);
		ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0,0);
		lastPosY = 0f;
	}
}
