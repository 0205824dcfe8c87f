/*
 * Sets up the competition screen and decides the contest. On Awake it reads the current
 * competition index, shows the rival's charisma as a share of the total, turns on a warning if the
 * heroine is below the threshold, and places the heroine and rival prefabs. The story button
 * checks the same threshold and runs either the fail story (after a rival popup) or the win story.
 * The nested logic class inserts the story scene and hooks the dialogue-end event to hand out
 * rewards and advance the competition counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompetitionManager : BCScene {

	public class CompetitionLogic
	{
		/// <summary>
		/// Read once at construction and used to index each per-competition array, so it must stay
		/// within 0 to 2.
		/// </summary>
		private int _cNumber;

		private readonly int[] rewardGolds = new int[]{ 200, 200, 250 };
		/// <summary>
		/// Each inner array lines up with the same position in targetBoyLike; the reward step
		/// subtracts 2 from these values before passing them to addPoint, so 4 is passed as 2.
		/// </summary>
		private readonly int[][] targetBoyChIdx = new int[][]{ new int[]{ 2 }, new int[]{ 4 }, new int[]{ 3, 5, 6 } };
		private readonly int[][] targetBoyLike = new int[][]{ new int[]{ 20 }, new int[]{ 20 }, new int[]{ 20, 20, 20 } };

		public CompetitionLogic()
		{
			_cNumber = Singleton<DataTable>.Instance.Competition;
		}

		public int CNumber { get { return _cNumber; } }

		// 경연에서 졌을 때 보여줄 이야기를 보여준다.
		public void loseStory()
		{
			// The file number is the index plus one, so competition 0 loads "competition_1_fail".
			string xmlFileName = string.Format("competition_{0}_fail", Singleton<DataTable>.Instance.Competition + 1);
			DataTable.StoryXmlPath = "StoryScene/xml/Competition/" + xmlFileName;

			// The handler runs only when the dialogue ends, so the counter advances after the
			// story finishes.
			DialogueManager.OnEndDialogue += CompetitinEnd;
			startStory(xmlFileName);
		}

		// 경연에서 이겼을 때 보여줄 이야기를 보여준다
		public void winStory()
		{
			string xmlFileName = string.Format("competition_{0}_win", Singleton<DataTable>.Instance.Competition + 1);
			DataTable.StoryXmlPath = "StoryScene/xml/Competition/" + xmlFileName;

			DialogueManager.OnEndDialogue += CompetitionReward;
			startStory(xmlFileName);
		}

		/// <summary>
		/// Adds the like points for each target, grants the gold, opens both popups, and then
		/// closes the competition. All of these values come from the index captured in the
		/// constructor.
		/// </summary>
		private void CompetitionReward()
		{
			// 호감도 증가
			for(int i = 0; i < targetBoyChIdx[_cNumber].Length; ++i)
				Singleton<DataTable>.Instance.LikePoint.addPoint(targetBoyChIdx[_cNumber][i] - 2, targetBoyLike[_cNumber][i]);
			// 골드 획득
			GoldManager.gainGold(rewardGolds[_cNumber], false);
			// 팝업 창 오픈
			Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(targetBoyChIdx[_cNumber], targetBoyLike[_cNumber], null);
			Singleton<MasterPopUpManager>.Instance.RewardGoldPopUpOpen("골드 획득", "축하합니다!", rewardGolds[_cNumber], null, true);

			// 경연 종료
			CompetitinEnd();
		}

		private void CompetitinEnd()
		{
			Singleton<DataTable>.Instance.RoomState = MyRoomManager.RoomState.Normal;
			// Moves to the next competition. A new CompetitionLogic built later will read this
			// value.
			Singleton<DataTable>.Instance.Competition += 1;
			// Clears the result flag, which goStoryBtnClick sets to 1 for a loss or 2 for a win.
			Singleton<DataTable>.Instance.CompResult = 0;
		}

		private void startStory(string xmlFileName)
		{
			// Removes the suffix so the win and fail stories share one cover, e.g.
			// "competition_1_win" becomes "competition_1".
			string coverXmlName = xmlFileName.Replace("_win", string.Empty).Replace("_fail", string.Empty);
			StoryCoverManager.StoryCoverData data = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.Competition, coverXmlName, null);

			Dictionary<string, object> _Param = new Dictionary<string, object>(){
				{ "title", data.StoryTitle },
			};

			// Inserts the Story scene over MyRoom and passes the cover title as the "title"
			// parameter.
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.MyRoom.ToString(), SceneList.Story.ToString(), _Param);
		}
	}

	private CompetitionLogic logic;

	// 조건 리스트
	private readonly int[] Conditions = new int[]{ 120, 200, 290 };
	// 배경 리스트
	private readonly string[] Bgs = new string[]{"bg_9", "bg_1", "bg_54"};
	
	private int cNumber { get { return logic.CNumber; } }

	public UILabel rivalCharisma;
	public GameObject tip;
	public UI2DSprite bg;
	public Animator Warning;
	public Transform leftPos;
	public Transform rightPos;

	void Awake()
	{
		logic = new CompetitionLogic();
		setCompetitionScene();
	}

	IEnumerator Start()
	{
		tip.SetActive(false);
		yield return new WaitForSeconds(1f);
		tip.SetActive(true);
	}

	private void setCompetitionScene()
	{
		//라이벌의 능력 표시
		float percentages = ((float)Conditions[cNumber] / (float)Singleton<ShopManager>.Instance.totalCharisma);
		int n = Mathf.Min(100, (int)(percentages * 100f));
		rivalCharisma.text = string.Format("매력도: {0}%",n);

		//주인공의 매력도와 라이벌 매력 비교
		if(Singleton<ShopManager>.Instance.HeroineCharisma < Conditions[cNumber])
		{
			Warning.enabled = true;
		}
		else
		(Warning).enabled = false;

		AssetBundle bundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.bg);
		bg.sprite2D = bundle.LoadAsset<Sprite>(Bgs[cNumber] + ".png");

		//캐릭터 생성
		AssetBundle characterBundle = GameBundleManager.BundleLogic.getAssetBundle(GameBundleManager.BundleName.character);

		Transform myCharacter = characterBundle.LoadAsset<GameObject>(DataTable.chPrefabName[0] + ".prefab").transform;
		// Deactivating the prefab first means the clone starts inactive and is only enabled after
		// it has been parented and reset.
		myCharacter.gameObject.SetActive(false);
		Transform ch1 = Instantiate(myCharacter);
		ch1.parent = leftPos;
		ch1.localScale = new Vector3(1f, 1f, 1f);
		ch1.localPosition = new Vector3(0f, 0f, 0f);
		ch1.gameObject.SetActive(true);

		// The rival uses prefab entry 7, and its clone is enabled right after placement.
		Transform otherCharacter = characterBundle.LoadAsset<GameObject>(DataTable.chPrefabName[7] + ".prefab").transform;
		Transform ch2 = Instantiate(otherCharacter);
		ch2.parent = rightPos;
		ch2.localScale = new Vector3(1f, 1f, 1f);
		ch2.localPosition = new Vector3(0f, 0f, 0f);
		ch2.gameObject.SetActive(true);
	}

	

	public void myStyleCheckBtnClick()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP, null, null);
		AudioController.Play("e_button");
	}

	public void goStoryBtnClick()
	{
		// On the losing path, CompResult is set and the fail story starts only when the popup
		// calls back.
		if(Singleton<ShopManager>.Instance.HeroineCharisma < Conditions[cNumber])
		{
			Singleton<MasterPopUpManager>.Instance.RivalCheckPopUpOpen(cNumber, delegate() {
				Singleton<DataTable>.Instance.CompResult = 1;
				logic.loseStory();
			});
		}
		else
		{
			Singleton<DataTable>.Instance.CompResult = 2;
			logic.winStory();
		}

		AudioController.Play("e_button");
	}
}
