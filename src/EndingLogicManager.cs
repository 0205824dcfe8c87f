/*
 * Plays an ending story chosen by index into parallel arrays of story files, illustrations and
 * titles. LoadEnding sends the last index to the normal ending and lower ones to a boy's ending.
 * Both paths set the static story path, add OnEndDialogue handlers that show the ending
 * illustration, and ask the scene manager to show the Story scene. When a ending run finishes
 * outside album replay, clearData resets play progress for a new game and keeps IsHasEnding set.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndingLogicManager
{
    public readonly string CommonEndingPath = "StoryScene/xml/Ending/";

    /// <summary>
    /// These arrays line up by ending index, and the last entry of each is the normal ending.
    /// </summary>
    public readonly string[] EndingIntroXml = new string[]
                                            { "ending_choice_jihyunho", "ending_choice_kangahun", "ending_choice_seojuho", "ending_choice_choiseunghyun", "ending_choice_jungjisung", "normalending_choice" };

    public readonly string[] EndingXml = new string[]
                                        { "happyending_jihyunho", "happyending_kangahun", "happyending_seojuho", "happyending_choiseunghyun", "happyending_jungjisung", "normalending" };

    public readonly string[] EndingIllust = new string[]
                                        { "illust_2", "illust_4", "illust_6", "illust_8", "illust_10", "illust_11" };

    public readonly string[] messages = new string[] { "현호와의 해피엔딩", "아훈과의 해피엔딩", "주호와의 해피엔딩", "승현과의 해피엔딩", "지성과의 해피엔딩", "노멀엔딩" };

    public void LoadEnding(int eIdx, bool isAlbum = false)
    {
        // With six entries, LoadEnding(5) plays the normal ending, 0 to 4 play a boy's ending, and
        // 6 or more only logs an error.
        if(eIdx < EndingXml.Length - 1)
        {
            BoyEnd(eIdx, isAlbum);
        }
        else if(eIdx == EndingXml.Length - 1)
        {
            NormalEnd();
        }
        else
        {
            Debug.LogError("[lego] Out of Index eIdx : " + eIdx);
        }
    }

    void NormalEnd()
    {
        DataTable.StoryXmlPath = CommonEndingPath + EndingXml[EndingXml.Length-1];


        DialogueManager.OnEndDialogue += delegate
        {

            Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(EndingIllust[EndingIllust.Length-1],
            delegate
            {
                // The game progress is reset only after the ending illustration popup calls back.
                clearData();
            });

        };
        
        var dicTo = new Dictionary<string, object>();
        // The title comes from the stored EndingSelect, which EndingManager sets before it calls
        // LoadEnding.
        dicTo.Add("title", messages[ Singleton<DataTable>.Instance.EndingSelect ] );

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Story.ToString(), dicTo);
    }
    void BoyEnd(int idx, bool isAlbum = false)
    {
        // Read once at call time, so the handlers below still see the value from before this play,
        // even though the illustration callback sets entry [idx, 2] to true.
        bool isCompleteEnding = Singleton<DataTable>.Instance.AlbumUnLock[idx, 2];
        DataTable.StoryXmlPath = CommonEndingPath + EndingXml[idx];
        if (!isCompleteEnding)
        {
            DialogueManager.ignorePopUpCheck = true;
        }
        
        var dicTo = new Dictionary<string, object>();
        dicTo.Add("title", messages[ Singleton<DataTable>.Instance.EndingSelect]);

        // Album replay pushes the story and shows only the illustration. It grants no reward and
        // resets nothing.
        if( isAlbum )
        {
            DialogueManager.OnEndDialogue += delegate
            {
                Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(EndingIllust[idx], null);
            };

            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), dicTo);
        }
        else
        {
            DialogueManager.OnEndDialogue += delegate
            {
                // The propose popup appears only on a boy's first ending.
                if( ! Singleton<DataTable>.Instance.IsPropose[idx] )
                {
                    Singleton<MasterPopUpManager>.Instance.ProposePopUpOpen(idx, null);
                }

                Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(EndingIllust[idx],
                delegate 
                {
                    if(BCSceneManager.Instance.CurrentScene().name != SceneList.Record.ToString()) // 회상일때는 선물을 하지 않는다.
                    {
                        HisRoomManager.HisRoomLogic temp = new HisRoomManager.HisRoomLogic(idx);
                        // Grants the boy's reward item, marks the proposal, resets progress, and
                        // then records the ending as complete. This flag is set after clearData.
                        Singleton<DataTable>.Instance.ItemBuyList.addItem(temp.boyItemIDs[idx, 1]);

                        Singleton<DataTable>.Instance.IsPropose[idx] = true;

                        clearData();
                        Singleton<DataTable>.Instance.AlbumUnLock[idx, 2] = true;
                    }
                    

                });

                // The spin-off offer goes to the boy's room when accepted and pops back to Main
                // when declined.
                if(!isCompleteEnding)
                {
                    var popup = Singleton<MasterPopUpManager>.Instance;
                    popup.SpinOffPopUpOpen(idx,
                    // 진행
                    delegate
                    {
                        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.HisRoom.ToString(), null);

                    }, 
                    // 취소
                    delegate 
                    {
                        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.Main.ToString(), null);
                    });
                }

            };

            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.Main.ToString(), SceneList.Story.ToString(), dicTo);
        }
    }

    void clearData()
    {
        // The loop resets the story state, name, like points and progress. The ending flag and
        // album data stay as they are.
        Singleton<DataTable>.Instance.IsNewGame = true;
        Singleton<DataTable>.Instance.LastName = string.Empty;
        Singleton<DataTable>.Instance.UserName = string.Empty;
        Singleton<DataTable>.Instance.LikePoint.delete();
        Singleton<DataTable>.Instance.RestoreList.delete();

        Singleton<DataTable>.Instance.RoomState = MyRoomManager.RoomState.Normal;
        Singleton<DataTable>.Instance.Episode = 1;
        Singleton<DataTable>.Instance.Competition = 0;
        Singleton<DataTable>.Instance.CompResult = 0;

        Singleton<DataTable>.Instance.EndingState = MyRoomManager.EndingState.Before;

        

        Singleton<DataTable>.Instance.IsDateLikeCheck.delete();

        Singleton<DataTable>.Instance.IsHasEnding = true;

		Day7OfferwallAds.Instance.SendFirstTimeExperience ("EndingClear");
    }


}
