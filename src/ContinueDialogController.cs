/*
 * Drives the continue prompt in battle. Yes hides the prompt, attaches a fresh
 * LoadJsons_QuestContinue with a random request ID and queues a callback for when the continue
 * JSON has loaded. Depending on the returned status, that callback either orders BattleSystem's
 * ALL_REVIVE game step or offers a purchase dialog. No asks for confirmation before going to the
 * lobby. setActive shows the prompt and the gem count, which Update keeps refreshing once
 * mSkillWindow is set.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class ContinueDialogController : DialogController
{
	private static Transform mSkillWindow = null;
	private static ContinueDialogController mInstance = null;

	public static ContinueDialogController getInstance()
	{
		return mInstance;
	}

	public static void ContinueActionYes()
	{
		BattleSystem.Instance.IsSkillDialogActive = false;
		
		mInstance.gameObject.SetActive(false);

		AudioManager2.Instance.ReqSE("se_Accept",null);

		// Tag for the queue entry, built from the object's string form and its hash code.
		string tag = mInstance.gameObject.ToString() + mInstance.gameObject.GetHashCode();
		Func<bool> isReady = () =>
		{
			// Ready only once the continue JSON instance exists and reports that it has loaded.
			return ILoadJsonUserDefault<JsonData_QuestContinue>.GetInstance() != null && ILoadJsonUserDefault<JsonData_QuestContinue>.GetInstance().isLoaded();
		};

		Action success = () =>
		{
			// 続けていいかどうかのエラー番号を受け取る
			LoadJsons_QuestContinue continueJson = Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>();
			// Any positive status other than 160015 leads to the purchase message. Zero, a
			// negative value or 160015 continues the battle.
			if (continueJson.mDataStatus > 0 && continueJson.mDataStatus != 160015)
			{
				// エラー番号がもらえた場合
				// お支払い内容の入手に失敗していたらお支払い画面のメッセージ文を出す
				// その旨を書いたダイアログを出す
				var test = Messages.get (BackGroundFrame.getInstance().transform, "ContinueDialogController.NoPaymentItem").Split (new char[]{ ',' });
			
				var args = new Dictionary<selector, Customize> {

					{selector.yes,new Customize { 
							text = test[2],
							action = () => {
								// Runs when the purchase state finishes. It reloads the owner
								// profile, steps the purchase state through charge start and end,
								// removes it, and shows the continue prompt and battle UI again.
								System.Action action = () => {
									LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile,0);
									LLState_Purchase additionalState = BackGroundFrame.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
									additionalState.changeState(typeof(LLState_Charge.State_Start));
									additionalState.changeState(typeof(LLState_Charge.State_End));
									BackGroundFrame.RemoveLocation(additionalState);
									mInstance.gameObject.SetActive(true);
									var battleUI = AddBattleUIControl.getInstance();
									if (battleUI != null)
									{
										battleUI.SetDraw(true);
									}
								};
								// The purchase screen is pushed as an additive state while both
								// the message and the continue prompt are hidden.
								BackGroundFrame.additive_state = new LLState_Purchase(action);
								setActive(false);
								mInstance.gameObject.SetActive(false);
							}	
						}
					},
					{selector.no,new Customize { 
							text = test[3],
							action = () => {
								//back continue

								setActive(false);
								mInstance.gameObject.SetActive(true);
							}	
						}
					}
				};
				setActive(new string[]{test[0],test[1]},args);
				
			}
			else
			{
				// エラー番号が何も格納されていない場合
				// 再開処理を行う
				// ジェムを消費するのでユーザー情報を更新する 再度復活処理を行う
				LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile,0);
				BattleSystem.Instance.OrderGameStep = BattleSystem.eGSTEP.ALL_REVIVE;
				mInstance.gameObject.SetActive(false);
			}
		};
		
		// clear相当
		// こねくてぃんぐ
		if (Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>())
		{
			// The new request component replaces any earlier one. Unity defers Destroy to the end
			// of the frame, so GetComponent can still find the old component until then.
			Destroy(Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>());
		}
		LoadJsons_QuestContinue loadJson = Quest.getInstance().gameObject.AddComponent<LoadJsons_QuestContinue>();
		// Each attempt gets a new 16-character random ID.
		loadJson.mSendContinueID = Utility.GetRandomString(16);

		QueboxCollection.createQueboxAndAddQue(tag, isReady, success);
	}

	public static void ContinueActionNo()
	{
		BattleSystem.Instance.IsSkillDialogActive = false;
		
		mInstance.gameObject.SetActive(false);

		AudioManager2.Instance.ReqSE("se_Accept",null);


		//確認用ダイアログ	
		var tmp = Messages.get (BackGroundFrame.getInstance().transform, "ContinueDialogController.CheckRetire").Split (new char[]{ ',' });
		
		var args = new	Dictionary<selector,Customize>(){
			
			{selector.yes,new Customize { 
					text = tmp[2],
					action = () => {
						// Retiring stops all audio, queues the lobby as the next state and sets
						// the game step to END.
						SystemBase<AudioManager2>.Instance.StopAll();
						BackGroundFrame.next_state = new LLState_Lobby();
						BattleSystem.Instance.OrderGameStep = BattleSystem.eGSTEP.END;	
						setActive(false);	
					}	
				}
			},
			{selector.no,new Customize { 
					text = tmp[3],
					action = () => {
						//clear to battle
						setActive(false);
						// Declining the retire closes the confirmation and shows the continue
						// prompt again.
						mInstance.gameObject.SetActive(true);
					}	
				}
			}
		};
		setActive(new string[]{tmp[0],tmp[1]},args);
	}


	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}
	
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
		// Does nothing until setActive has found the window.
		if(mSkillWindow == null){ return; }
		
		// The label is looked up every frame and rewritten from totalPaidPoint, so the gem count
		// follows any profile reload, such as the one after a purchase.
		UILabel contPie = mSkillWindow.Find("continue_window/jem_num").GetComponent<UILabel>();
		if(contPie != null)
		{
			contPie.text = string.Format("{0}",ParameterUserProfile.OwnerProfile.totalPaidPoint);
		}
	}

	public static void setActive()
	{
		if(mInstance == null){ return; }
		
		mInstance.gameObject.SetActive(true);

		mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_continue");
		
		UILabel contPie = mSkillWindow.Find("continue_window/jem_num").GetComponent<UILabel>();
		if(contPie != null)
		{
			// Written at once so the first frame already shows the current count.
			contPie.text = string.Format("{0}",ParameterUserProfile.OwnerProfile.totalPaidPoint);
		}
		
	}

	private void Initialize()
	{
		dialoginstance.SetActive(false);
	}
}
