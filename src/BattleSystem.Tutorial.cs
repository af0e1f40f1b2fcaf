/*
 * Runs the first tutorial stage's battle as a step machine keyed on mTutorialStepBattle, with each
 * advance made through setTutorialStep(from, to) followed by a refresh of
 * TutorialWindowController. MoveTutorial is polled repeatedly and drives the message-window steps.
 * It uses mTapWait and mAnimWait as a handshake: open the window, wait for a tap once its
 * animation ends, play the out animation, then advance. The other methods are called from battle
 * input and phase code. They either allow only the expected attack, skill, fever or enemy action
 * at the current step, or advance the step when the player performs that action. After any of
 * these methods changes the step, MoveTutorial picks up the new step on its next poll. Every
 * method except GetCharaEntryPosTutorial first checks IsFirstTutorialStage and returns a fixed
 * pass-through value outside that stage.
 */
using UnityEngine;

public partial class BattleSystem : SystemBase<BattleSystem> {
	/// <summary>
	/// Returns true on the poll that advances a window step, and on every poll of the ending and
	/// picture steps once their phase matches. Otherwise it falls through to mTapWait, so it stays
	/// true while a window is waiting. It returns false early whenever the battle phase does not
	/// match the current step.
	/// </summary>
	private bool MoveTutorial() {

		// チュートリアルじゃないならリターン
		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return false;
		
		// This call sits before any phase check, so it runs on every poll in the tutorial stage,
		// even when the method later returns early.
		updateTutorialStepTime();

		// step is only written to the log; for example, a current step equal to BATTLE_START logs
		// 0.
		int step = (int)mTutorialStepBattle - (int)Account.eTutorialStep.BATTLE_START;
		Debug.Log ("MoveMainStepTutorial __ {0}/{1}/{2}", step, mTapWait, mTutorialStepBattle.ToString ());

		// Steps ordered before BATTLE_START skip all handling and just return mTapWait.
		if ( mTutorialStepBattle >= Account.eTutorialStep.BATTLE_START ) {

			switch( mTutorialStepBattle ) {
			// These steps share the three-phase window handshake below; the inner switch first
			// checks that the battle is in the right phase for each step.
			case Account.eTutorialStep.BATTLE_START:
			case Account.eTutorialStep.BATTLE_NORMALATTACK_03:
			case Account.eTutorialStep.BATTLE_NORMALATTACK_99:
			case Account.eTutorialStep.BATTLE_ACTIVESKILL_01:
			case Account.eTutorialStep.BATTLE_ACTIVESKILL_03:
			case Account.eTutorialStep.BATTLE_ENEMYATTACK:
			case Account.eTutorialStep.BATTLE_EMATTACK:
			case Account.eTutorialStep.BATTLE_USEITEM_01:
			case Account.eTutorialStep.BATTLE_USEITEM_02:
			case Account.eTutorialStep.BATTLE_USEITEM_SUCCSES:
			case Account.eTutorialStep.BATTLE_COMBO_00:
			case Account.eTutorialStep.BATTLE_COMBO_01:
			case Account.eTutorialStep.BATTLE_COMBO_20:
			case Account.eTutorialStep.BATTLE_COMBO_21:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_99_99:
			case Account.eTutorialStep.BATTLE_SPSKILL:
			case Account.eTutorialStep.BATTLE_SPSKILL01:
			case Account.eTutorialStep.BATTLE_FEVERTIME:
			case Account.eTutorialStep.BATTLE_FEVERTIME_01:
			case Account.eTutorialStep.BATTLE_FEVERTIME_20:
			case Account.eTutorialStep.BATTLE_FEVERTIME_21:
			case Account.eTutorialStep.BATTLE_FEVERTIME_22:

				// A phase mismatch returns false and leaves both flags untouched, so the step
				// simply waits until the battle reaches that phase. The first group also waits
				// while mAttackStartChr is set, so a window never opens while an attack is
				// underway.
				switch( mTutorialStepBattle ) {
				case Account.eTutorialStep.BATTLE_USEITEM_01:
				case Account.eTutorialStep.BATTLE_USEITEM_02:
				case Account.eTutorialStep.BATTLE_COMBO_01:
				case Account.eTutorialStep.BATTLE_COMBO_20:
				case Account.eTutorialStep.BATTLE_COMBO_21:
				case Account.eTutorialStep.BATTLE_COMBO_INPUT_99_99:
				case Account.eTutorialStep.BATTLE_FEVERTIME_01:
				case Account.eTutorialStep.BATTLE_FEVERTIME_20:
				case Account.eTutorialStep.BATTLE_FEVERTIME_21:
				case Account.eTutorialStep.BATTLE_FEVERTIME_22:

				case Account.eTutorialStep.BATTLE_START:
				case Account.eTutorialStep.BATTLE_NORMALATTACK_03:
				case Account.eTutorialStep.BATTLE_NORMALATTACK_99:
				case Account.eTutorialStep.BATTLE_ACTIVESKILL_01:
				case Account.eTutorialStep.BATTLE_ACTIVESKILL_03:
					if(MainStep!=eMSTEP.GAME_PLAY) {return false;}
					if(mAttackStartChr!=null) {return false;}
					break;

				case Account.eTutorialStep.BATTLE_ENEMYATTACK:
				case Account.eTutorialStep.BATTLE_USEITEM_SUCCSES:
					if(MainStep!=eMSTEP.EM_ATTACK) {return false;}
					break;

				case Account.eTutorialStep.BATTLE_EMATTACK:
				case Account.eTutorialStep.BATTLE_SPSKILL:
				case Account.eTutorialStep.BATTLE_SPSKILL01:
					if(MainStep!=eMSTEP.PL_ESCAPES) {return false;}
					break;

				case Account.eTutorialStep.BATTLE_COMBO_00:
				case Account.eTutorialStep.BATTLE_FEVERTIME:
					if(MainStep!=eMSTEP.DEMO_WAIT_ENEMYENTRY) {return false;}
					break;
				}

				// Phase 1. Most steps open the window here and set mTapWait. ACTIVESKILL_01,
				// SPSKILL01 and FEVERTIME_22 match neither branch, so for them only mTapWait is
				// set.
				if(mTapWait==false) {

					// フィーバーボタン押下チュートリアルの時はwindowを動かさない
					if(mTutorialStepBattle!=Account.eTutorialStep.BATTLE_ACTIVESKILL_01 && 
					   mTutorialStepBattle!=Account.eTutorialStep.BATTLE_ACTIVESKILL_03 &&
					   mTutorialStepBattle!=Account.eTutorialStep.BATTLE_COMBO_20 &&
					   mTutorialStepBattle!=Account.eTutorialStep.BATTLE_SPSKILL01 &&
					   mTutorialStepBattle!=Account.eTutorialStep.BATTLE_FEVERTIME_20 &&
					   mTutorialStepBattle!=Account.eTutorialStep.BATTLE_FEVERTIME_22) {
						Debug.Log("TutorialWindowController.Instance.SetActive {0}",mTutorialStepBattle);
						TutorialWindowController.Instance.SetActive (150f, 0);
					}
					else
					if(mTutorialStepBattle==Account.eTutorialStep.BATTLE_ACTIVESKILL_03 || 
					   mTutorialStepBattle==Account.eTutorialStep.BATTLE_ACTIVESKILL_03 ||
					   mTutorialStepBattle==Account.eTutorialStep.BATTLE_COMBO_20 ||
					   mTutorialStepBattle==Account.eTutorialStep.BATTLE_FEVERTIME_20 ) {

						// For ACTIVESKILL_03, COMBO_20 and FEVERTIME_20, mAnimWait is set straight
						// away with the out animation. Phase 2 is therefore skipped, and the step
						// advances as soon as that animation ends, with no tap needed.
						mAnimWait = true;
						TutorialWindowController.Instance.SetOutAnim(false);
					}
					mTapWait = true;
				}
				else
				if(mAnimWait == false && TutorialWindowController.Instance.getAnimEnd (false)) {

					// Phase 2 runs only after the window's animation has ended, so a tap that
					// lands during the opening animation is ignored.
					if( Input.GetMouseButtonDown(0) ) {
						mAnimWait = true;

						// SPSKILL and FEVERTIME_21 start no out animation, so their window stays
						// up. Their cases below clear both flags again and set the one-point text
						// for the next step.
						if(mTutorialStepBattle!=Account.eTutorialStep.BATTLE_SPSKILL && mTutorialStepBattle != Account.eTutorialStep.BATTLE_FEVERTIME_21) {
							TutorialWindowController.Instance.SetOutAnim (false);
						}
					}
				}
				else
				if(TutorialWindowController.Instance.getAnimEnd (false)) {
					
					// Phase 3: the out animation has finished. Both flags are cleared so that the
					// next step starts again at phase 1.
					mAnimWait = false;
					mTapWait = false;

					switch( mTutorialStepBattle ) {
					// 最初のメイン画面
					case Account.eTutorialStep.BATTLE_START:
						// BATTLE_START leads into the first picture step; its window is handled
						// further down in this method.
						setTutorialStep (Account.eTutorialStep.BATTLE_START, Account.eTutorialStep.BATTLE_NORMALATTACK);
						break;
					case Account.eTutorialStep.BATTLE_NORMALATTACK_03:
						setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_03, Account.eTutorialStep.BATTLE_NORMALATTACK_04);
						// NORMALATTACK_99 below sets the same next step and frame 0, so a retry
						// re-enters the normal-attack drill exactly like the first run does.
						TutorialFrameControllerGame.Instance.SetActive (0, true);
						break;
					case Account.eTutorialStep.BATTLE_ACTIVESKILL_01:
						setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_01, Account.eTutorialStep.BATTLE_ACTIVESKILL_02_01);
						break;
					case Account.eTutorialStep.BATTLE_ACTIVESKILL_03:
						setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_03, Account.eTutorialStep.BATTLE_ACTIVESKILL_04);
						TutorialFrameControllerGame.Instance.SetActive (3, true);
						break;
					case Account.eTutorialStep.BATTLE_NORMALATTACK_99:
						setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_99, Account.eTutorialStep.BATTLE_NORMALATTACK_04);
						TutorialFrameControllerGame.Instance.SetActive (0, true);
						break;
				
					// 必殺技誘導
					case Account.eTutorialStep.BATTLE_COMBO_INPUT_99_99:
						// This is the combo retry step. A wrong input anywhere in the combo drill
						// lands here, and after the window closes the drill restarts from
						// COMBO_INPUT_00_00.
						setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_99_99, Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00);
						TutorialFrameControllerGame.Instance.SetActive (9, true);
						break;

					// エネミー攻撃
					case Account.eTutorialStep.BATTLE_ENEMYATTACK:
						// From EMATTACK, the next window waits for the PL_ESCAPES phase.
						setTutorialStep (Account.eTutorialStep.BATTLE_ENEMYATTACK, Account.eTutorialStep.BATTLE_EMATTACK);
						TutorialWindowController.Instance.updateStep ();
						break;


					// 総攻撃
					case Account.eTutorialStep.BATTLE_EMATTACK:
						setTutorialStep (Account.eTutorialStep.BATTLE_EMATTACK, Account.eTutorialStep.BATTLE_EMATTACK_PIC);
						break;

					case Account.eTutorialStep.BATTLE_SPSKILL:
						setTutorialStep (Account.eTutorialStep.BATTLE_SPSKILL, Account.eTutorialStep.BATTLE_SPSKILL01);
						// The flags were already cleared above; they are cleared again here next
						// to the window refresh for SPSKILL01.
						mTapWait = false;
						mAnimWait = false;
						TutorialWindowController.Instance.updateStep ();
						TutorialWindowController.Instance.SetOnePointText ();
						break;
					case Account.eTutorialStep.BATTLE_SPSKILL01:
						setTutorialStep (Account.eTutorialStep.BATTLE_SPSKILL01, Account.eTutorialStep.BATTLE_SPSKILL_PIC);
						break;
					

					// ユーザアイテム誘導
					case Account.eTutorialStep.BATTLE_USEITEM_01:

						{
							// Before the item lookup step, an item is created for the first player
							// entry, and only if that slot is non-null.
							BattleSystem bs = BattleSystem.Instance;
							if( bs.PlListEntry[0] != null) {
								bs.CreateItem(bs.PlListEntry[0],ChrDefine.eItemType.LUNCHBOX,1000,1,1);
							}
						}

						setTutorialStep (Account.eTutorialStep.BATTLE_USEITEM_01, Account.eTutorialStep.BATTLE_USEITEM_LOOKUP);
						TutorialWindowController.Instance.updateStep ();
						// Frame 9 turned on here is turned off again when USEITEM_LOOKUP advances.
						TutorialFrameControllerGame.Instance.SetActive (8, true);
						break;
					case Account.eTutorialStep.BATTLE_USEITEM_02:
						setTutorialStep (Account.eTutorialStep.BATTLE_USEITEM_02, Account.eTutorialStep.BATTLE_USEITEM_PIC01);
						TutorialWindowController.Instance.updateStep ();
						break;
					case Account.eTutorialStep.BATTLE_USEITEM_SUCCSES:
						// USEITEM_SUCCSES is reached from USEITEM_INPUT in
						// SetCharaAttackInputTutorial. It shows its window during the EM_ATTACK
						// phase and then moves on to COMBO_00.
						setTutorialStep (Account.eTutorialStep.BATTLE_USEITEM_SUCCSES, Account.eTutorialStep.BATTLE_COMBO_00);
						TutorialWindowController.Instance.updateStep ();
						break;

					
					// 必殺技説明
					case Account.eTutorialStep.BATTLE_COMBO_00:
						setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_00, Account.eTutorialStep.BATTLE_COMBO_01);
						TutorialWindowController.Instance.updateStep ();
						break;
					case Account.eTutorialStep.BATTLE_COMBO_01:
						setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_01, Account.eTutorialStep.BATTLE_COMBO_PIC00);
						break;
					case Account.eTutorialStep.BATTLE_COMBO_20:
						setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_20, Account.eTutorialStep.BATTLE_COMBO_21);
						TutorialWindowController.Instance.updateStep ();
						break;
					case Account.eTutorialStep.BATTLE_COMBO_21:
						setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_21, Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00);
						TutorialFrameControllerGame.Instance.SetActive (9, true);
						break;
					// フィーバー説明
					case Account.eTutorialStep.BATTLE_FEVERTIME:
						setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME, Account.eTutorialStep.BATTLE_FEVERTIME_01);
						TutorialWindowController.Instance.updateStep ();
						break;
					case Account.eTutorialStep.BATTLE_FEVERTIME_01:
						setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_01, Account.eTutorialStep.BATTLE_FEVERTIME_10);
						TutorialWindowController.Instance.updateStep ();
						break;
					case Account.eTutorialStep.BATTLE_FEVERTIME_20:
						setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_20, Account.eTutorialStep.BATTLE_FEVERTIME_21);
						break;
					case Account.eTutorialStep.BATTLE_FEVERTIME_21:
						setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_21, Account.eTutorialStep.BATTLE_FEVERTIME_22);
						mTapWait = false;
						mAnimWait = false;
						TutorialWindowController.Instance.updateStep ();
						TutorialWindowController.Instance.SetOnePointText ();
						break;
					case Account.eTutorialStep.BATTLE_FEVERTIME_22:
						setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_22, Account.eTutorialStep.BATTLE_FEVERTIME_23);
						TutorialFrameControllerGame.Instance.SetActive (5, true);
						break;
					}
					// This runs after every advance in this block, so cases that already called
					// updateStep call it a second time.
					TutorialWindowController.Instance.updateStep ();
					return true;
				}
				// Reaching this point means the step is still waiting, and the method ends by
				// returning mTapWait.
				break;

			// This step has no out animation: a tap after the window's animation ends advances it
			// directly. Clearing both flags then makes ACTIVESKILL_01 open its own window from
			// phase 1 on the next poll.
			case Account.eTutorialStep.BATTLE_ACTIVESKILL:
				if(MainStep!=eMSTEP.GAME_PLAY) {return false;}
				if(mAttackStartChr!=null) {return false;}

				if(mTapWait==false) {
					TutorialWindowController.Instance.SetActive (150f, 0);
					mTapWait = true;
				}
				else
				if(mAnimWait == false && TutorialWindowController.Instance.getAnimEnd (false)) {
					
					if( Input.GetMouseButtonDown(0) ) {

						// This switch has only one case, matching the enclosing case, so the
						// advance always happens.
						switch( mTutorialStepBattle ) {

							case Account.eTutorialStep.BATTLE_ACTIVESKILL:
								setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL, Account.eTutorialStep.BATTLE_ACTIVESKILL_01);
								break;
						}

						mTapWait = false;
						mAnimWait = false;
						TutorialWindowController.Instance.updateStep ();
						TutorialWindowController.Instance.SetOnePointText();
					}
				}
				break;

			// The ending window waits for the STAGE_CLEAR_GET_WAIT game step. Once that matches it
			// returns true on every poll, including the poll of the tap that moves on to
			// ENDING_01.
			case Account.eTutorialStep.BATTLE_ENDING:

				if(mGameStep!=eGSTEP.STAGE_CLEAR_GET_WAIT) {return false;}

				if(mTapWait==false) {
					TutorialWindowController.Instance.SetActive (150f, 0);
					mTapWait = true;
				}
				else
				if(mAnimWait == false && TutorialWindowController.Instance.getAnimEnd (false)) {
					
					if( Input.GetMouseButtonDown(0) ) {
						setTutorialStep (Account.eTutorialStep.BATTLE_ENDING, Account.eTutorialStep.BATTLE_ENDING_01);
						mAnimWait = false;
						mTapWait = false;
						TutorialWindowController.Instance.updateStep ();
						TutorialWindowController.Instance.SetOnePointText();
					}
				}

				return true;

			// ENDING_01 does not open a window on phase 1; it only sets mTapWait.
			case Account.eTutorialStep.BATTLE_ENDING_01:
				
				if(mGameStep!=eGSTEP.STAGE_CLEAR_GET_WAIT) {return false;}
				
				if(mTapWait==false) {
					mTapWait = true;
				}
				else
				if(mAnimWait == false) {
					if( Input.GetMouseButtonDown(0) ) {
						mAnimWait = true;
						// A tap starts the out animation, and the step waits for that animation to
						// end before it finishes the tutorial battle.
						TutorialWindowController.Instance.SetOutAnim (false);
					}
				}
				else
				if(TutorialWindowController.Instance.getAnimEnd (false)) {
					
					mAnimWait = false;
					mTapWait = false;
					// The break leaves the switch and returns mTapWait, which was just cleared, so
					// this final poll returns false.
					setTutorialStep (Account.eTutorialStep.BATTLE_ENDING_01, Account.eTutorialStep.BATTLE_END);
					TutorialWindowController.Instance.updateStep ();
					break;
				}
				
				return true;

			// 下の画面用
			case Account.eTutorialStep.BATTLE_NORMALATTACK:
			case Account.eTutorialStep.BATTLE_ACTIVESKILL_02_01:
			case Account.eTutorialStep.BATTLE_EMATTACK_PIC:
			case Account.eTutorialStep.BATTLE_USEITEM_PIC01:
			case Account.eTutorialStep.BATTLE_COMBO_PIC00:
			case Account.eTutorialStep.BATTLE_SPSKILL_PIC:
			case Account.eTutorialStep.BATTLE_FEVERTIME_10:

				// EMATTACK_PIC and SPSKILL_PIC follow steps that also wait for PL_ESCAPES, so they
				// keep that phase. Every other picture step needs GAME_PLAY.
				if(mTutorialStepBattle==Account.eTutorialStep.BATTLE_EMATTACK_PIC) {
					if(MainStep!=eMSTEP.PL_ESCAPES) {return false;}
				}
				else
				if(mTutorialStepBattle==Account.eTutorialStep.BATTLE_SPSKILL_PIC) {
					if(MainStep!=eMSTEP.PL_ESCAPES ) {return false;}
				}
				else{
					if(MainStep!=eMSTEP.GAME_PLAY) {return false;}
				}
				
				if(mTapWait==false) {
					TutorialWindowController.Instance.SetActive (0.0f, 0);
					mTapWait = true;
				}
				else
				if(mAnimWait == false && TutorialWindowController.Instance.getAnimEnd (false)) {
					if( Input.GetMouseButtonDown(0) ) {

						// mAnimWait is set and then cleared again, so both flags end up false and
						// the next step starts at phase 1.
						mAnimWait = true;
						mAnimWait = false;
						mTapWait = false;

						switch( mTutorialStepBattle ) {
						case Account.eTutorialStep.BATTLE_NORMALATTACK:
							setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK, 		Account.eTutorialStep.BATTLE_NORMALATTACK_02); break;
						case Account.eTutorialStep.BATTLE_ACTIVESKILL_02_01:
							setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_02_01, 	Account.eTutorialStep.BATTLE_ACTIVESKILL_02_02); break;
						case Account.eTutorialStep.BATTLE_EMATTACK_PIC:
							// The three steps that hand over to a different kind of step send the
							// window out here. Steps that lead to another window just refresh it.
							setTutorialStep (Account.eTutorialStep.BATTLE_EMATTACK_PIC, 		Account.eTutorialStep.BATTLE_USEITEM_01); 
							TutorialWindowController.Instance.SetOutAnim (false);
							break;
						case Account.eTutorialStep.BATTLE_SPSKILL_PIC:
							// SPSKILL_PIC jumps straight to FEVERTIME_01 and skips
							// BATTLE_FEVERTIME.
							setTutorialStep (Account.eTutorialStep.BATTLE_SPSKILL_PIC, 		Account.eTutorialStep.BATTLE_FEVERTIME_01); 
							TutorialWindowController.Instance.SetOutAnim (false);
							break;
						case Account.eTutorialStep.BATTLE_USEITEM_PIC01:
							setTutorialStep (Account.eTutorialStep.BATTLE_USEITEM_PIC01, 		Account.eTutorialStep.BATTLE_USEITEM_INPUT); 
							TutorialWindowController.Instance.SetOutAnim (false);
							break;
							
						case Account.eTutorialStep.BATTLE_COMBO_PIC00:
							setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_PIC00, 		Account.eTutorialStep.BATTLE_COMBO_20); break;
						case Account.eTutorialStep.BATTLE_FEVERTIME_10:
							setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_10, 		Account.eTutorialStep.BATTLE_FEVERTIME_20);
							// フィーバーゲージが満タン状態を表示させる
							BattleSystem.Instance.mFeverPoint = BattleSystem.Instance.mFeverPointUse;
							break;

						}

						TutorialWindowController.Instance.updateStep ();
					}
				}
				return true;

			// These two steps show a second window page. updateStep runs before SetActive in phase
			// 1, and the step passes its own second argument.
			case Account.eTutorialStep.BATTLE_NORMALATTACK_02:
			case Account.eTutorialStep.BATTLE_ACTIVESKILL_02_02:
			
				if(MainStep!=eMSTEP.GAME_PLAY) {return false;}

				Debug.Log("Account.eTutorialStep.BATTLE_NORMALATTACK_02 {0}/{1}", mTapWait, mAnimWait);

				if(mTapWait==false) {
					TutorialWindowController.Instance.updateStep ();
					TutorialWindowController.Instance.SetActive (0.0f, 1);
					mTapWait = true;
				}
				else
				if(mAnimWait == false) {
					if( Input.GetMouseButtonDown(0) ) {
						mAnimWait = true;
						TutorialWindowController.Instance.SetOutAnim (false);
					}
				}
				else
				if(TutorialWindowController.Instance.getAnimEnd (false))  {
							mAnimWait = false;
							mTapWait = false;

						// Account.AddTutorialStep runs only once the out animation ends, and
						// before the local step moves on to _03.
						Account.AddTutorialStep();

					switch( mTutorialStepBattle ) {
					case Account.eTutorialStep.BATTLE_NORMALATTACK_02:	setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_02, Account.eTutorialStep.BATTLE_NORMALATTACK_03); break;
					case Account.eTutorialStep.BATTLE_ACTIVESKILL_02_02:	setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_02_02, Account.eTutorialStep.BATTLE_ACTIVESKILL_03); break;
					}
					
					TutorialWindowController.Instance.updateStep ();
					return true;
				}
				break;

			// The lookup step opens with the window's out animation, not with an opening window.
			case Account.eTutorialStep.BATTLE_USEITEM_LOOKUP:

				if(MainStep!=eMSTEP.GAME_PLAY) {return false;}
				if(mAttackStartChr!=null) {return false;}

				if(mTapWait==false) {
					TutorialWindowController.Instance.SetOutAnim(false);
					mTapWait = true;
					mAnimWait = false;
				}
				else
				if(TutorialWindowController.Instance.getAnimEnd(false)) {
					// The step advances on a tap or once mTutorialStepTime exceeds 5, but only
					// after the out animation has ended.
					if(Input.GetMouseButtonDown(0) || mTutorialStepTime > 5f) {
						setTutorialStep (Account.eTutorialStep.BATTLE_USEITEM_LOOKUP, Account.eTutorialStep.BATTLE_USEITEM_02);
						TutorialWindowController.Instance.updateStep ();
						mAnimWait = false;
						mTapWait = false;
						TutorialFrameControllerGame.Instance.SetActive (9, false);
					}
				}
				break;
			}

		}

		// Reached by steps that matched no case, by steps below BATTLE_START, and by window steps
		// that are still waiting.
		return mTapWait;
	}

	/// <summary>
	/// Returns the next spawn position and moves mEntryNum through a fixed cycle. Before COMBO_00
	/// the cycle has three positions: default, then 1, then 2, which resets to 0. From COMBO_00 on,
	/// slot 2 continues to 3, 4 and 5, and 5 resets the count. Every branch compares enum values,
	/// so the layout depends on the declared order of eTutorialStep.
	/// </summary>
	public Vector3 GetCharaEntryPosTutorial() {

		switch (mEntryNum) {
		// The default case handles 0 and any other value outside 1 to 5. It checks FEVERTIME
		// first, so a step at or past both thresholds gets (0, 1, 0.35).
		default:
			mEntryNum++;
			if(mTutorialStepBattle >= Account.eTutorialStep.BATTLE_FEVERTIME) {
				return new Vector3(0f, 1f, 0.35f);
			}
			if(mTutorialStepBattle >= Account.eTutorialStep.BATTLE_USEITEM_INPUT) {
				return new Vector3(-4f, 1f, 4f);
			}
			return new Vector3(0f, 1f, 0.35f);
			

		case 1:
			mEntryNum++;
			return new Vector3(-3.85f, 1f, -5.9f);
		case 2:
			// Example: while still before COMBO_00, the three calls return (0,1,0.35), then
			// (-3.85,1,-5.9), then (3.85,1,-5.9), and mEntryNum is back at 0.
			if(mTutorialStepBattle >= Account.eTutorialStep.BATTLE_COMBO_00) {
				mEntryNum++;
			}
			else{				
				mEntryNum = 0;
			}
			return new Vector3(3.85f, 1f, -5.9f);
		case 3:
			mEntryNum++;
			if(mTutorialStepBattle >= Account.eTutorialStep.BATTLE_FEVERTIME) {
				return new Vector3(0f, 1f, 5.9f);
			}
			return new Vector3(4.5f, 1f, 4f);
		case 4:
			mEntryNum++;
			if(mTutorialStepBattle >= Account.eTutorialStep.BATTLE_FEVERTIME) {
				return new Vector3(-3.85f, 1f, 5.9f);
			}
			return new Vector3(-1f, 1f, -7.5f);
		case 5:
			mEntryNum = 0;

			if(mTutorialStepBattle >= Account.eTutorialStep.BATTLE_FEVERTIME) {
				return new Vector3(3.85f, 1f, 5.9f);
			}
			return new Vector3(4.5f, 1f, -0.9f);
		}
	}

	/// <summary>
	/// Returns true only for the input index the current drill step expects. ACTIVESKILL_06 and
	/// USEITEM_INPUT accept any index, and every other tutorial step rejects all input.
	/// </summary>
	private bool GetCharaAttackInputTutorial(int num) {

		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return true;

		switch (mTutorialStepBattle) {
		// The normal-attack drill expects 0, 1, 2 and then 0 again, from NORMALATTACK_04 through
		// 07.
		case Account.eTutorialStep.BATTLE_NORMALATTACK_04:
			if(num == 0) {
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_NORMALATTACK_05:
			if(num == 1) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_NORMALATTACK_06:
			if(num == 2) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_NORMALATTACK_07:
			if(num == 0) {
				
				return true;
			}
			break;				
			
		case Account.eTutorialStep.BATTLE_ACTIVESKILL_06:				
			return true;

		case Account.eTutorialStep.BATTLE_USEITEM_INPUT:				
			return true;

		// The combo drills expect 0,1,2,0, then 0,4,5,0, then 0,4,3,0. The _01_00 and _02_00
		// entries accept 0 even though SetCharaAttackInputTutorial moves from _00_03 straight to
		// _01_01 and from _01_03 straight to _02_01.
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00:
			if(num == 0) {
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_01:
			if(num == 1) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_02:
			if(num == 2) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_03:
			if(num == 0) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_00:
			if(num == 0) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_01:
			if(num == 4) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_02:
			if(num == 5) {
				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_03:
			if(num == 0) {				
				return true;
			}
			break;
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_00:
			if(num == 0) {				
				return true;
			}
			break;		
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_01:
			if(num == 4) {				
				return true;
			}
			break;			
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_02:
			if(num == 3) {				
				return true;
			}
			break;			
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_03:
			if(num == 0) {				
				return true;
			}
			break;	

		}

		return false;
	}
	/// <summary>
	/// Inside the tutorial this returns false only at ACTIVESKILL_04 and true at every other step.
	/// </summary>
	public bool GetActiveSkillInputTutorial() {

		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return false;

		switch (mTutorialStepBattle) {					
		case Account.eTutorialStep.BATTLE_ACTIVESKILL_04:			
				return false;
		}
		return true;
	}
	/// <summary>
	/// Always returns false inside the tutorial. num 0 moves the step from ACTIVESKILL_04 to 05 and
	/// shows frame 4. Any other num moves it from 05 to 06 and hides frame 4.
	/// </summary>
	public bool SetActiveSkillInputTutorial(int num) {
		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return true;
		if (num == 0) {
			setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_04, Account.eTutorialStep.BATTLE_ACTIVESKILL_05);
			TutorialWindowController.Instance.updateStep ();
			TutorialFrameControllerGame.Instance.SetActive (4, true);
		} else {
			setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_05, Account.eTutorialStep.BATTLE_ACTIVESKILL_06);
			TutorialWindowController.Instance.updateStep ();
			TutorialFrameControllerGame.Instance.SetActive (4, false);
		}
		return false;
	}

	/// <summary>
	/// chk marks a correct input, and each correct input moves the drill one step forward and
	/// updates the highlight frame. ACTIVESKILL_06 and USEITEM_INPUT also need chk2 before they
	/// advance. When chk is false, frame 1 is hidden, and a normal or combo drill is sent to its
	/// retry step. From there MoveTutorial shows a window and restarts the drill from its first
	/// step.
	/// </summary>
	private void SetCharaAttackInputTutorial(bool chk, bool chk2 = false) {

		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return;
		
		if(chk) {
		switch (mTutorialStepBattle) {					
			// 通常攻撃技
			case Account.eTutorialStep.BATTLE_NORMALATTACK_04:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_04, Account.eTutorialStep.BATTLE_NORMALATTACK_05);
				TutorialFrameControllerGame.Instance.SetActive (1, true);
			break;			
			case Account.eTutorialStep.BATTLE_NORMALATTACK_05:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_05, Account.eTutorialStep.BATTLE_NORMALATTACK_06);
				TutorialFrameControllerGame.Instance.SetActive (2, true);
			break;			
			case Account.eTutorialStep.BATTLE_NORMALATTACK_06:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_06, Account.eTutorialStep.BATTLE_NORMALATTACK_07);
				TutorialFrameControllerGame.Instance.SetActive (7, true);
			break;	
			case Account.eTutorialStep.BATTLE_NORMALATTACK_07:
				mTapWait = false;
				mAnimWait = false;
				// The last correct normal attack hands control back to MoveTutorial through the
				// BATTLE_ACTIVESKILL window step.
				setTutorialStep (Account.eTutorialStep.BATTLE_NORMALATTACK_07, Account.eTutorialStep.BATTLE_ACTIVESKILL);
				TutorialWindowController.Instance.updateStep ();
				TutorialFrameControllerGame.Instance.SetActive (7, false);
			break;			

			case Account.eTutorialStep.BATTLE_ACTIVESKILL_06:
				if(chk2) {					
					mTapWait = false;
					mAnimWait = false;
					// ENEMYATTACK_BEFORE is then picked up by MoveTutorialEnemyAttack and not by
					// MoveTutorial.
					setTutorialStep (Account.eTutorialStep.BATTLE_ACTIVESKILL_06, Account.eTutorialStep.BATTLE_ENEMYATTACK_BEFORE);
					TutorialWindowController.Instance.updateStep ();
				}
			break;
			case Account.eTutorialStep.BATTLE_USEITEM_INPUT:
				if(chk2) {					
					// mEntryMax is set to 6 when the item is used. From COMBO_00 on,
					// GetCharaEntryPosTutorial cycles through six positions.
					mEntryMax = 6;
					mTapWait = false;
					mAnimWait = false;
					setTutorialStep (Account.eTutorialStep.BATTLE_USEITEM_INPUT, Account.eTutorialStep.BATTLE_USEITEM_SUCCSES);
					TutorialWindowController.Instance.updateStep ();
				}
			break;			

			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00, Account.eTutorialStep.BATTLE_COMBO_INPUT_00_01);
				TutorialFrameControllerGame.Instance.SetActive (10, true);
			break;			
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_01:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_00_01, Account.eTutorialStep.BATTLE_COMBO_INPUT_00_02);
				TutorialFrameControllerGame.Instance.SetActive (11, true);
			break;			
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_02:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_00_02, Account.eTutorialStep.BATTLE_COMBO_INPUT_00_03);
				TutorialFrameControllerGame.Instance.SetActive (12, true);
			break;				
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_03:
				mTapWait = false;
				mAnimWait = false;
				// _00_03 moves directly to _01_01, so _01_00 is never entered through this chain;
				// the same skip happens at _01_03, which moves to _02_01.
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_00_03, Account.eTutorialStep.BATTLE_COMBO_INPUT_01_01);
				TutorialWindowController.Instance.updateStep ();
				TutorialFrameControllerGame.Instance.SetActive (13, true);
			break;

			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_01:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_01_01, Account.eTutorialStep.BATTLE_COMBO_INPUT_01_02);
				TutorialFrameControllerGame.Instance.SetActive (14, true);
			break;
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_02:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_01_02, Account.eTutorialStep.BATTLE_COMBO_INPUT_01_03);
				TutorialFrameControllerGame.Instance.SetActive (15, true);
			break;			
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_03:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_01_03, Account.eTutorialStep.BATTLE_COMBO_INPUT_02_01);
				TutorialWindowController.Instance.updateStep ();
				TutorialFrameControllerGame.Instance.SetActive (16, true);
			break;

			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_01:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_02_01, Account.eTutorialStep.BATTLE_COMBO_INPUT_02_02);
				TutorialFrameControllerGame.Instance.SetActive (17, true);
			break;		
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_02:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_02_02, Account.eTutorialStep.BATTLE_COMBO_INPUT_02_03);
				TutorialFrameControllerGame.Instance.SetActive (18, true);
			break;		
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_03:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (Account.eTutorialStep.BATTLE_COMBO_INPUT_02_03, Account.eTutorialStep.BATTLE_SPSKILL);
				TutorialWindowController.Instance.updateStep ();
				TutorialFrameControllerGame.Instance.SetActive (18, false);
			break;			
			}
		}
		else {
			
			// Frame 1 is hidden on every wrong input, even at steps that this switch does not
			// handle.
			TutorialFrameControllerGame.Instance.SetActive (1, false);
			
			switch( mTutorialStepBattle ) {
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_01:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_02:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_03:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_00:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_01:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_02:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_03:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_00:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_01:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_02:
			case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_03:
				mTapWait = false;
				mAnimWait = false;
				// Every combo step passes itself as the source step, so any one of them can fall
				// back to the shared retry step.
				setTutorialStep (mTutorialStepBattle, Account.eTutorialStep.BATTLE_COMBO_INPUT_99_99);
				TutorialWindowController.Instance.updateStep ();
				break;
				
			case Account.eTutorialStep.BATTLE_NORMALATTACK_04:
			case Account.eTutorialStep.BATTLE_NORMALATTACK_05:
			case Account.eTutorialStep.BATTLE_NORMALATTACK_06:
			case Account.eTutorialStep.BATTLE_NORMALATTACK_07:
				mTapWait = false;
				mAnimWait = false;
				setTutorialStep (mTutorialStepBattle, Account.eTutorialStep.BATTLE_NORMALATTACK_99);
				TutorialWindowController.Instance.updateStep ();
				break;
			}
		}


	}

	/// <summary>
	/// Returns true while the step is USEITEM_SUCCSES or ENEMYATTACK, and false at any step it does
	/// not list. ENEMYATTACK_BEFORE advances to EMATTACK, clears both flags and returns true.
	/// </summary>
	private bool MoveTutorialEnemyAttack() {

		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return false;

		Debug.Log("MoveTutorialEnemyAttack() {0}", (int)mTutorialStepBattle);

		switch (mTutorialStepBattle) {					
		case Account.eTutorialStep.BATTLE_USEITEM_SUCCSES:
			return true;
		case Account.eTutorialStep.BATTLE_ENEMYATTACK:
			return true;
		

		case Account.eTutorialStep.BATTLE_ENEMYATTACK_BEFORE:

			setTutorialStep (Account.eTutorialStep.BATTLE_ENEMYATTACK_BEFORE, Account.eTutorialStep.BATTLE_EMATTACK);
			TutorialWindowController.Instance.updateStep ();
			
			mTapWait = false;
			mAnimWait = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Inside the tutorial this returns true at every step. It changes the step only at
	/// FEVERTIME_24, where it moves to ENDING and hides frame 1.
	/// </summary>
	private bool MoveTutorialFever() {
		
		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return false;
		
		switch (mTutorialStepBattle) {	
		case Account.eTutorialStep.BATTLE_FEVERTIME_24:
			setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_24, Account.eTutorialStep.BATTLE_ENDING);
			TutorialWindowController.Instance.updateStep ();
			
			TutorialFrameControllerGame.Instance.SetActive (1, false);
			
			mTapWait = false;
			mAnimWait = false;
			return true;
		}
		return true;
		
	}

	/// <summary>
	/// Inside the tutorial this returns true at every step. At FEVERTIME_23 it advances to 24,
	/// shows frame 4 and clears both flags.
	/// </summary>
	public bool MoveTutorialFeverButton() {
		
		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return false;
		
		switch (mTutorialStepBattle) {	
		case Account.eTutorialStep.BATTLE_FEVERTIME_23:
			setTutorialStep (Account.eTutorialStep.BATTLE_FEVERTIME_23, Account.eTutorialStep.BATTLE_FEVERTIME_24);
			TutorialWindowController.Instance.updateStep ();
			
			TutorialFrameControllerGame.Instance.SetActive (4, true);
			
			mTapWait = false;
			mAnimWait = false;
			return true;
		}
		return true;
		
	}

	/// <summary>
	/// Returns false during every combo drill step and the combo retry step, and true otherwise;
	/// outside the tutorial it returns true.
	/// </summary>
	private bool MoveTutorialChkAttack() {

		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return true;

		switch (mTutorialStepBattle) {
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_00:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_01:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_02:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_00_03:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_00:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_01:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_02:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_01_03:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_00:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_01:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_02:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_02_03:
		case Account.eTutorialStep.BATTLE_COMBO_INPUT_99_99:
			return false;
		}
		return true;
	}


	/// <summary>
	/// Returns false for steps from ACTIVESKILL_01 up to, but not including, EMATTACK_PIC in enum
	/// order. All other steps, and play outside the tutorial, return true.
	/// </summary>
	public bool MoveTutorialChkEnemyDead() {

		if ( !Quest.getInstance ().IsFirstTutorialStage() )
			return true;

		if (mTutorialStepBattle >= Account.eTutorialStep.BATTLE_ACTIVESKILL_01) {
			if(mTutorialStepBattle < Account.eTutorialStep.BATTLE_EMATTACK_PIC) {
				return false;
			}
		}
		return true;
	}
}
