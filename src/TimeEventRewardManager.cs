/*
 * Grants rewards for timed events. Awake loads the reward table from XML into a map keyed by Idx.
 * While enabled, the component listens to TimeEventManager's OnHasEvent, and it handles each
 * component of an incoming event by looking up its compIdx and acting on the reward type.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Pattern;


/// <summary>
/// 타임 이벤트 리워드.
/// 
/// 이벤트 정보에 따른 리턴 아이템 처리.
/// </summary>
public class TimeEventRewardManager : MonoBehaviour {
	public enum RewardType : int
	{
		gold,		
		item,
	}

	const string commonPath = "TimeEvent/";

	public class RewardTable
	{
		public int Idx;

		public int itemType; // RewardType

		public string ItemID = string.Empty;

	}

	Dictionary<int, RewardTable> rewardTable = new Dictionary<int, RewardTable>();

	void Awake()
	{
		var dataTable = XmlParser.Read<RewardTable>(commonPath + "reward_table");

		for(int i =0; i < dataTable.Count; ++i)
		{
			// Dictionary.Add throws if two rows share an Idx.
			rewardTable.Add(dataTable[i].Idx, dataTable[i]);
		}
	}

	void OnEnable()
	{
		//보상등록
		SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent += TimeEventReward;
	}

	void OnDisable()
	{
		if(SA.Common.Pattern.Singleton<TimeEventManager>.Instance != null)
			SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent -= TimeEventReward;
	}

	void TimeEventReward (DataServerEvent eventData)
	{
		var rewardArr = eventData.compList;
		for (int i = 0; i < rewardArr.Length; ++i) {
			int rewardIdx = rewardArr [i].compIdx;
			if (rewardTable.ContainsKey (rewardIdx)) {
				RewardTable reward = rewardTable [rewardIdx];

				//reward type 파악해서 뜨우기
				if (System.Enum.IsDefined (typeof(RewardType), reward.itemType)) 
				{
					switch((RewardType)reward.itemType)
					{					
					case RewardType.gold:
                            // compCnt is both the gold added and the amount shown in the popup;
                            // the item case takes no action.
                            GoldManager.gainGold (rewardArr [i].compCnt);
						Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen(eventData.evtName, rewardArr[i].compDesc, rewardArr[i].compCnt, null, true);
						break;
					case RewardType.item:
						break;
					}
					
				}
			} else {
				Debug.LogError ("TimeEventRewardManager TimeEventReward compIdx. not supported Idx. : " + rewardIdx);
			}
		}

	}
}
