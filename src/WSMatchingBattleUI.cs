/*
 * Runs the in-battle pattern chat for a two-player matching battle. There are four chat slots:
 * slots 0 and 1 belong to playerA, which the host controls, and slots 2 and 3 belong to playerB.
 * Each frame, Update first resolves the child objects through SetUp, then forces chat_state to
 * CHAT_UI_OFF when a flag or condition requires it, then runs EnableUI, EnableChatButton,
 * BattleChatState and OtherChat in that order. Showing a message turns on one balloon, plays a
 * voice and starts a per-slot countdown. A local pick is also sent through WSCoopBattle, while a
 * remote message arrives through RequestMsg and the Resp_ fields. The static fields chat_state,
 * select_id, chara_id and host are the interface that outside code sets.
 */
using UnityEngine;

public class WSMatchingBattleUI : SystemBase<WSMatchingBattleUI>
{


		/// <summary>
		/// A 1-based slot number, so values 1 to 4 map to array index chara_id-1.
		/// </summary>
		public static int chara_id = 1;

		public enum ChatState {
			NORMAL,
			CHAT_OPEN,
			SELECT_MSG,
			MSG_VIEW,
			TURN_UI_OFF,
			MY_TURN,
			OTHER_TURN,
			CHAT_UI_OFF,
			CHAT_UI_ON
		};
		
		public static ChatState chat_state;
		
		public static int select_id;

		/// <summary>
		/// Sizes all three per-slot arrays. SetUp and EnableChatButton hard-code slots 0 to 3, so
		/// this must stay 4.
		/// </summary>
		private int ChatObjectCount = 4;

		private GameObject ChatWindow;
		private GameObject[] chat_button;
		private GameObject[] chatmsg;
		/// <summary>
		/// A seconds countdown per slot. A balloon stays visible while its timer is above zero.
		/// </summary>
		private float[] timer;
		/// <summary>
		/// Either -1 or the 1-based slot whose chat window is open. EnableChatButton compares it
		/// with num+1 to hide that slot's button.
		/// </summary>
		private int openid;
		private float startTime = 3.0f;

		private const string ObjectChat = "chat_parts";
		private const string ObjectWindow = "chat_window";
		private const string ObjectButton = "chat_button";
		private const string ObjectMsg = "chat_balloon";
		private const string baseA = "playerA_";
		private const string baseB = "playerB_";
		
		public int Send_Msg_Id;
		public int Send_Chara_Id;

		public bool RequestMsg;
		public int Resp_Msg_Id;
		public int Resp_Chara_Id;

		public bool PauseFlg;

		/// <summary>
		/// Starts as true, so the first frame with PauseFlg false resets chat_state to NORMAL
		/// exactly once.
		/// </summary>
		private bool pause = true;
		public static bool host;

		public bool UI_OFF_FLG;
		public bool UI_ON_FLG;

		// Use this for initialization
		void Start ()
		{
				// Unity calls Start before the first Update, so these arrays exist before SetUp
				// fills them. SetUp then writes to fixed indices 0 to 3.
				chat_button = new GameObject[ChatObjectCount];
				chatmsg = new GameObject[ChatObjectCount];
				timer = new float[ChatObjectCount];
		}

		void Awake()
		{
				InitSetting();
		}
	
		// Update is called once per frame
		void Update ()
		{
				// SetUp runs every frame. It re-finds the children and hides ChatWindow each time,
				// so the window is visible only on frames where BattleChatState sees CHAT_OPEN.
				if (!SetUp()) {
						return;
				}
				
				// Later checks override earlier ones: UI_ON_FLG beats UI_OFF_FLG, and a missing or
				// non-matching Quest beats both. Neither flag is cleared here, so each keeps
				// forcing its state on every frame it is set.
				if(UI_OFF_FLG){
						chat_state = ChatState.CHAT_UI_OFF;
				}
				
				if(UI_ON_FLG){
						chat_state = ChatState.CHAT_UI_ON;
				}
				// The null check comes first in the else-if chain, so matchingflg is read only
				// when a Quest instance exists.
				if( LocationEntityBase<Quest>.getInstance() == null ){
						chat_state = ChatState.CHAT_UI_OFF;
				}
				else if(!LocationEntityBase<Quest>.getInstance().matchingflg){
						chat_state = ChatState.CHAT_UI_OFF;
				}
				// パーティチャット中はチャットボタンを非表示
				else if (SystemBase<WSCoopBattle>.Instance != null &&
						SystemBase<WSCoopBattle>.Instance.mIsOperate) {
					chat_state = ChatState.CHAT_UI_OFF;
				}
				EnableUI();

				EnableChatButton();
				
				BattleChatState();
				
				OtherChat();
				
		}

		void EnableUI(){
			// While paused, chat_state is forced off on every frame. The pause field remembers the
			// pause so that resuming sets NORMAL once instead of on every frame.
			if(PauseFlg){
				chat_state = ChatState.CHAT_UI_OFF;
				pause = true;
			}else if(pause){
				chat_state = ChatState.NORMAL;
				pause = false;
			}
		}
		
		void EnableWaitWindow(bool enable){

		}

		void OtherChat(){
				if(!RequestMsg){
						return;
				}
				// MsgNo always sets chat_state to NORMAL. Saving and restoring the state stops a
				// remote message from cancelling what the local player was doing, such as an open
				// window.
				ChatState keep_state = chat_state;
				MsgNo(Resp_Msg_Id,Resp_Chara_Id);
				chat_state = keep_state;
				RequestMsg = false;
		}

		
		
		void BattleChatState(){
				switch(chat_state){
				case ChatState.NORMAL :
						openid = -1;
						break;
				case ChatState.CHAT_OPEN:
						ChatWindow.SetActive(true);
						// While CHAT_OPEN holds, this re-activates the window that SetUp hid
						// earlier in the same frame.
						openid = chara_id;
						break;
				case ChatState.SELECT_MSG:
						openid = -1;
						// The message is shown locally first and sent only in a matching quest.
						// MsgNo then leaves chat_state at NORMAL, so the same pick is not sent
						// again on the next frame.
						Send_Msg_Id = select_id;
						Send_Chara_Id = chara_id;
						MsgNo(Send_Msg_Id,Send_Chara_Id);
						if(LocationEntityBase<Quest>.getInstance().matchingflg){
								SystemBase<WSCoopBattle>.Instance.sendPatternChat(Send_Msg_Id,Send_Chara_Id);
						}
						ChatWindow.SetActive(false);
						break;
				case ChatState.MY_TURN:
						// The three turn states pass through unchanged and fall back to NORMAL.
						chat_state = ChatState.NORMAL;
						break;
				case ChatState.OTHER_TURN:
						chat_state = ChatState.NORMAL;
						break;
				case ChatState.TURN_UI_OFF:
						chat_state = ChatState.NORMAL;
						break;
				case ChatState.CHAT_UI_OFF:
						// This runs after EnableChatButton, so it hides any buttons re-shown
						// earlier in the same frame. The state persists, and the balloons are left
						// alone.
						for(int i =0 ;i < chat_button.Length ; i ++){
								chat_button[i].SetActive(false);
						}
						ChatWindow.SetActive(false);
						break;
				case ChatState.CHAT_UI_ON:
						// Shows only the local side's two buttons, slots 0 and 1 for the host and
						// slots 2 and 3 otherwise, then returns to NORMAL.
						for(int i =0 ;i < 2 ; i ++){
								if(host){
										chat_button[i].SetActive(true);
								}else{
										chat_button[i+2].SetActive(true);
								}
						}
						chat_state = ChatState.NORMAL;
						break;
				}
		}

		void EnableChatButton(){
				// The same logic is unrolled for each of the four slots. While a slot's timer is
				// above zero, it counts down by Time.deltaTime. Once it reaches zero or below, the
				// balloon is hidden and, on the local side only, the button is shown unless that
				// slot's window is open. For example, a 3.0 timer at 60 frames per second lasts
				// about 180 frames.
				int num = 0;
				if(timer[num]<=0){
						chatmsg[num].SetActive(false);
						if(host){
								if(openid == num+1){
										chat_button[num].SetActive(false);
								}else{
										chat_button[num].SetActive(true);
								}
						}
				}else{
						timer[num]-= Time.deltaTime;
				}
				
				num = 1;
				if(timer[num]<=0){
						chatmsg[num].SetActive(false);
						if(host){
								if(openid == num+1){
										chat_button[num].SetActive(false);
								}else{
										chat_button[num].SetActive(true);
								}
						}
				}else{
						timer[num]-= Time.deltaTime;
				}

				num = 2;
				if(timer[num]<=0){
						chatmsg[num].SetActive(false);
						if(!host){
								if(openid == num+1){
										chat_button[num].SetActive(false);
								}else{
										chat_button[num].SetActive(true);
								}
						}
				}else{
						timer[num]-= Time.deltaTime;
				}
				
				num = 3;
				if(timer[num]<=0){
						chatmsg[num].SetActive(false);
						if(!host){
								if(openid == num+1){
										chat_button[num].SetActive(false);
								}else{
										chat_button[num].SetActive(true);
								}
						}
				}else{
						timer[num]-= Time.deltaTime;
				}
		}

		/// <summary>
		/// Builds paths such as "chat_parts/chat_button_playerA_01". PadLeft(2, '0') turns 1 into
		/// "01". It returns false only when the window is missing, which makes Update skip the
		/// whole frame.
		/// </summary>
		bool SetUp(){
			Transform window = transform.FindChild(ObjectChat + "/" + ObjectWindow);
			if(window == null){
					return false;
			}
			ChatWindow = window.gameObject;
			ChatWindow.SetActive(false);

			for(int i = 0; i < 2; ++i){
					int num = i +1;
					chat_button[i] = transform.FindChild(ObjectChat + "/" + ObjectButton + "_" + baseA + num.ToString().PadLeft(2, '0')).gameObject;
				// Each side hides the other side's buttons: a guest hides the playerA buttons, and
				// the host hides the playerB ones below.
				if(!host){
						chat_button[i].SetActive(false);
				}
			}
			for(int i = 0; i < 2; ++i){
					int num = i +1;
					chat_button[i+2] = transform.FindChild(ObjectChat + "/" + ObjectButton + "_" + baseB + num.ToString().PadLeft(2, '0')).gameObject;
				if(host){
						chat_button[i+2].SetActive(false);
				}
			}

			for(int i = 0; i < 2; ++i){
					int num = i +1;
					chatmsg[i] = transform.FindChild(ObjectChat + "/" + ObjectMsg + "_" + baseA + num.ToString().PadLeft(2, '0')).gameObject;
			}
			for(int i = 0; i < 2; ++i){
					int num = i +1;
					chatmsg[i+2] = transform.FindChild(ObjectChat + "/" + ObjectMsg + "_" + baseB + num.ToString().PadLeft(2, '0')).gameObject;
			}

				return true;

		}

		void MsgNo(int id,int charaid){
				// charaid is a 1-based slot from 1 to 4. id picks both the balloon child and
				// voicedata[id], so it must lie between 1 and 8. Entry 0 is never used.
				GameObject child = chatmsg[charaid-1];
				// UIの表示
				string[] voicedata = new string[]{string.Empty,
						"clear_voice", // CLEAR
						"breakattack_voice", // WIDE_ATTACK
						"finish_voice", // FINISH
						"skill_voice", // SKILL
						"hitpvp_voice", // HIT_PVP
						"damage_voice", // DAMAGE
						"charge_voice", // CHARGE
						"dead_voice", // DEAD
				};

				child.SetActive(true);
				
				// Hides balloon01 through balloon08 (voicedata.Length - 1 = 8), then shows only
				// the requested one.
				for (int i = 1; i < voicedata.Length; ++i) {
					string a = "balloon" + i.ToString().PadLeft(2, '0');
					GameObject o = child.transform.FindChild(a).gameObject;
					o.SetActive(false);
				}
				
				string b = "balloon" + id.ToString().PadLeft(2, '0');
				GameObject obj = child.transform.FindChild(b).gameObject;
				
				obj.SetActive(true);
				
				// Restarts that slot's countdown at 3.0 seconds, so a repeat message extends the
				// display time.
				timer[charaid-1] =  startTime;

				// Slots map to PlList1 out of order: slot 1 uses index 0, slot 2 uses index 2,
				// slot 3 uses index 1 and slot 4 uses index 3.
				if(charaid == 1){
						SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(SystemBase<BattleSystem>.Instance.PlList1[0].ChrType), voicedata[id], null);
				}
				if(charaid == 2){
						SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(SystemBase<BattleSystem>.Instance.PlList1[2].ChrType), voicedata[id], null);
				}
				if(charaid == 3){
						SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(SystemBase<BattleSystem>.Instance.PlList1[1].ChrType), voicedata[id], null);
				}
				if(charaid == 4){
						SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(SystemBase<BattleSystem>.Instance.PlList1[3].ChrType), voicedata[id], null);
				}
				
				chat_state = ChatState.NORMAL;
		}

		public void InitSetting()
		{
			
		}
	}
