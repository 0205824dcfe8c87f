using UnityEngine;
using System.Net.Sockets;

using SimpleJSON;

/// <summary>
/// Shop item data; price is kept as a string, charisma as an int.
/// </summary>
public class ItemMetaData
{
	public string ID;					// 아이템 아이디
	public string name;					// 아이템 이름
	public string price;				// 아이템 가격
	public int charisma;				// 아이템 매력도
	public string iconImg;				// 아이템 아이콘 이미지
	public string equipImg_w;			// 기본 착용 이미지(여)
	public string equipImg_m;			// 기본 착용 이미지(남)
	public string equipImg_m2;			// 기본 착용 이미지(남)
	public string bodyPart;				// 몸 착용 부위(머리카락이면, 앞, 뒤 머리)
}
