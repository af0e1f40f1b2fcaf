/*
 * Confirms the character picked on the selection screen. SetActive stores the inventory ID, shows
 * the dialog and loads the card image for it. PushYesButton adds LoadJsons_InitGame to the
 * Tutorial object and queues a callback for when the init-game JSON has loaded. That callback
 * closes both dialogs, records the choice, reloads the owner profile and sets the next state.
 * PushNoButton only hides this dialog, so the selection screen stays open.
 */
using UnityEngine;
using System;

public class DecideCharacterDialogController : MonoBehaviour
{
	public int mInventoryID;
	
	private static DecideCharacterDialogController mInstance = null;
	
	public static DecideCharacterDialogController getInstance()
	{
		return mInstance;
	}

	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void InitSetting()
	{
		mInstance.gameObject.SetActive(false);
	}

	public void SetActive(int InventoryID)
	{
		mInstance.mInventoryID = InventoryID;
	
		mInstance.gameObject.SetActive(true);

		var profile_icon = mInstance.gameObject.transform.Find("UI_layout_tutorial_card/card").GetComponent<UISprite>();
		if(profile_icon != null)
		{
			// The card atlas is set only if the sprite component is found.
			CardResManager.Instance.SetupAtlas(mInventoryID, profile_icon, null, false);			
		}
	}
	

	public void PushYesButton()
	{
		string tag = this.gameObject.ToString() + this.gameObject.GetHashCode();
		Func<bool> isReady = () =>
		{
			// Ready only once the init-game JSON instance exists and reports that it has loaded.
			return ILoadJsonUserDefault<JsonData_InitGameDummy>.GetInstance() != null && ILoadJsonUserDefault<JsonData_InitGameDummy>.GetInstance().isLoaded();
		};
		Action success = () =>
		{
			mInstance.gameObject.SetActive(false);
			CharacterSelectDialogController.getInstance().gameObject.SetActive(false);
			
			Account.SetDecideCharID(mInstance.mInventoryID);
			// The tutorial step is advanced only from its first step (NONE), so pressing yes again does not skip
			// a step.
			if(Account.getTutorial.Step == (int)Account.eTutorialStep.NONE)
			{
				Account.AddTutorialStep();
			}


			LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile,0);

			// When tutorial skip is set, the tutorial is force-ended and login check comes next.
			// Otherwise a sequence runs login check and then quest 1-1-1, with map, part and quest
			// IDs all 1.
			if(TutorialSkipController.IsSkip){
				Account.ForceEndTutorial();
				BackGroundFrame.next_state = new LLState_LoginCheck();
				
			}else{
				
				int mapid = 1;
				int partid = 1;
				int questid = 1;	

				// Empty result callback passed to LLState_VSequence.
				System.Action alertResult = () => {
				};
				
				BackGroundFrame.next_state 
					= new LLState_VSequence(
						typeof(LLState_LoginCheck)
						,alertResult
						,new LLState_Quest(new QuestCheckTelegram(){
									mapid = mapid
									,partid = partid
									,questid = questid
								}
								,false)
						);
			}
			
			
		};
		
		Tutorial.getInstance().gameObject.AddComponent<LoadJsons_InitGame>();
		
		QueboxCollection.createQueboxAndAddQue(tag, isReady, success);
	}
	
	public void PushNoButton()
	{
		// Only this dialog is hidden, so the player can choose another character.
		mInstance.gameObject.SetActive(false);
	}
}
