/*
 * Handles the scenario sub-list. Backing out removes both the sub-list and list addition states,
 * then returns the list state. Selecting an entry hides the lobby UI layer and stops the BGM. It
 * then installs a new sequence as BackGroundFrame's additive state and stores it in the static
 * field. Its callback restores the lobby UI and music and clears AdvSceneFlg.
 */
using System;
using System.Linq;
using UnityEngine;

internal class APEvent_Lobby_OtherAdvSubList : APEvent_Lobby_ChildBase
{
    public string index;
    public string questid;

    /// <summary>
    /// Holds the last started sequence so Event_Select_RemoveSequence can remove it before a new
    /// one starts.
    /// </summary>
    public static ILocationLoaderOnState sequence { get; set; }

    /// <summary>
    /// True from the moment a scene is requested until its callback runs.
    /// </summary>
    public static bool AdvSceneFlg;

    private void Event_Select_RemoveSequence() {
        if (sequence != null) {
            Debug.Log("Remove sequence {0}", sequence);
            LocationEntityBase<BackGroundFrame>.RemoveLocation(sequence);
            sequence = null;
        }
    }

    protected override Type backState()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
        LLState_Lobby_OtherAdvSubList lOA = (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Lobby_OtherAdvSubList)) as LLState_Lobby_OtherAdvSubList);
        if (lOA != null)
        {
            LocationEntityBase<BackGroundFrame>.RemoveLocation(lOA);
        }

        LLState_Lobby_OtherAdvList lOA2 = (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Lobby_OtherAdvList)) as LLState_Lobby_OtherAdvList); 
        if (lOA2 != null)
        {
            LocationEntityBase<BackGroundFrame>.RemoveLocation(lOA2);
        }
        
        return typeof(LLState_Lobby_OtherAdvList);

    }

    public void Event_Select_AdvScene()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		Event_Select_RemoveSequence();

        SystemBase<AudioManager2>.Instance.StopBGM(0f);

        AdvSceneFlg = true;
        GameObject Lobby = GameObject.Find( "Lobby" ).transform.FindChild("UILayer").gameObject;
        Action callback = delegate() {
            AdvSceneFlg = false;
            Debug.Log("callback of VSequence");
            Lobby.SetActive( true );
            SystemBase<AudioManager2>.Instance.ReqBGM("bgm_Main_loop",
                    true, "bgm_Main_into");
        };
        Lobby.SetActive( false );
        // The id is "01", then index padded to 2 digits, then questid padded to 3. For example,
        // index "3" and questid "12" give "0103012", which parses to 103012. PadLeft never
        // truncates longer values.
        string sequenceId = "01" + index.ToString().PadLeft(2, '0') + questid.ToString().PadLeft(3, '0');
        sequence = new LLState_VSequence( int.Parse(sequenceId), callback, null );
        BackGroundFrame.additive_state = sequence;

    }	

    public static void BackState()
	{
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_OtherAdvList));
	}

	public static bool CheckAdvSubList(int eventId)
	{
		SaveGameList<VSequenceLog, VSequenceLogSaveJsonData> save = SaveGameList<VSequenceLog, VSequenceLogSaveJsonData>.read();
		if ( save.list.Where( c => (c.id == eventId && c.show == true) ).Count() == 0 )
		{
			return true;
		}
		return false;
	}
}
