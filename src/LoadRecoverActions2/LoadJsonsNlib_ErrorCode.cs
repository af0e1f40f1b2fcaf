/*
 * Maps numeric server result codes to an error name and a recovery delegate, and defines those
 * delegates, each of which takes the failing ILoadStreamInfo. All delegates except toResetAccount
 * first record themselves on info.From through setError. Most then open a dialog whose texts come
 * from a comma-separated localized message. Its buttons either retry the load through toRetry,
 * which calls info.From.Reload, or hand control to a new LLState_BootFrame. toLogin and
 * toMaintenanceNK push an additive state instead of showing a dialog, and noAction wipes the
 * recorded error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LoadRecoverActions2;

/// <summary>
/// Holds a single static table, built once when the type is first used.
/// </summary>
public static class LoadJsonsNlib_ErrorCode{
	/// <summary>
	/// Keyed by result code: HTTP statuses 403 to 503 sit beside server codes. Ranges share
	/// actions, e.g. 10000 to 10006 map to toLogin, 20000 to 20003 to toTitle, 40003 and 40008 to
	/// toVersionUp, 11000 to toMaintenanceNK, and every code from 121000 up to noAction except
	/// 280002 to 280004, which map to toResetAccount. Every entry with skip=true uses noAction.
	/// readonly fixes only the reference, not the contents. A repeated key makes the initializer
	/// throw on first use, and the indexer throws for an unlisted code, so TryGetValue suits
	/// unknown ones.
	/// </summary>
	public static readonly Dictionary<int,NlibErrorInfo> List = new  Dictionary<int,NlibErrorInfo>{
{
		403,new NlibErrorInfo(){
			code="HTTP_STATUS_FORBIDDEN",
			action=LoadRecoverActions.toError
		}
	}
,
{
		404,new NlibErrorInfo(){
			code="HTTP_STATUS_NOT_FOUND_FOUND",
			action=LoadRecoverActions.toError
		}
	}
,
{
		500,new NlibErrorInfo(){
			code="HTTP_STATUS_INTERNAL_SERVER_ERROR",
			action=LoadRecoverActions.toError
		}
	}
,
{
		503,new NlibErrorInfo(){
			code="HTTP_STATUS_SERVICE_UNAVAILABLE",
			action=LoadRecoverActions.toError
		}
	}
,
{
		1000,new NlibErrorInfo(){
			code="SYSTEM_ERROR",
			action=LoadRecoverActions.toError
		}
	}
,
{
		1001,new NlibErrorInfo(){
			code="FATAL_ERROR",
			action=LoadRecoverActions.toError
		}
	}
,
{
		1002,new NlibErrorInfo(){
			code="NOT_SUPPORTED",
			action=LoadRecoverActions.toError
		}
	}
,
{
		1003,new NlibErrorInfo(){
			code="UNKNOWN",
			action=LoadRecoverActions.toError
		}
	}
,
{
		10000,new NlibErrorInfo(){
			code="INVALID_SESSION",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		10001,new NlibErrorInfo(){
			code="INVALID_IP",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		10002,new NlibErrorInfo(){
			code="INVALID_SESSION_KEY",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		10003,new NlibErrorInfo(){
			code="INVALID_SESSION_STATE",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		10004,new NlibErrorInfo(){
			code="INVALID_SESSION_VERSION",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		10005,new NlibErrorInfo(){
			code="SESSION_AUTH_FAILED",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		10006,new NlibErrorInfo(){
			code="SESSION_EXISTS",
			action=LoadRecoverActions.toLogin
		}
	}
,
{
		11000,new NlibErrorInfo(){
			code="MAINTENANCE",
			action=LoadRecoverActions.toMaintenanceNK
		}
	}
,
{
		12000,new NlibErrorInfo(){
			code="BUSY",
			action=LoadRecoverActions.toError
		}
	}
,
{
		20000,new NlibErrorInfo(){
			code="DB_ERROR",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		20001,new NlibErrorInfo(){
			code="DB_CONNECT_FAILED",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		20002,new NlibErrorInfo(){
			code="DB_READ_FAILED",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		20003,new NlibErrorInfo(){
			code="DB_WRITE_FAILED",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		280001,new NlibErrorInfo(){
			code="KTID NEED LOGIN",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		280004,new NlibErrorInfo(){
			code="KTID FORBIDDEN",
			action=LoadRecoverActions.toResetAccount
		}
	}
,
{
		280002,new NlibErrorInfo(){
			code="KTID DONT CREATED",
			action=LoadRecoverActions.toResetAccount
		}
	}
,
{
		280003,new NlibErrorInfo(){
			code="KTID NOT ACCESS TOKEN",
			action=LoadRecoverActions.toResetAccount
		}
	}
,
{
		280006,new NlibErrorInfo(){
			code="KTID NOT FOUNT",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		280007,new NlibErrorInfo(){
			code="KTID KTID SEND ERROR",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		30000,new NlibErrorInfo(){
			code="INVALID_PARAM",
			action=LoadRecoverActions.toError
		}
	}
,
{
		40000,new NlibErrorInfo(){
			code="LOGIN_FAILED",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40001,new NlibErrorInfo(){
			code="CREATE_ACCOUNT_LOCK",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40002,new NlibErrorInfo(){
			code="ACCOUNT_LOCK",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40003,new NlibErrorInfo(){
			code="INVALID_VERSION",
			action=LoadRecoverActions.toVersionUp
		}
	}
,
{
		40004,new NlibErrorInfo(){
			code="ACCOUNT_NEED_FIX",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		40005,new NlibErrorInfo(){
			code="ACCOUNT_LOGIN_LOCK",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40006,new NlibErrorInfo(){
			code="ACCOUNT_SESSION_LOCK",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40007,new NlibErrorInfo(){
			code="ACCOUNT_NOT_FOUND",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40008,new NlibErrorInfo(){
			code="INVALID_APP_VERSION",
			action=LoadRecoverActions.toVersionUp
		}
	}
,
{
		40009,new NlibErrorInfo(){
			code="INVALID_RES_VERSION",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40010,new NlibErrorInfo(){
			code="TAKEOVER_DATA_NOT_FOUND",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40011,new NlibErrorInfo(){
			code="INVALID_TAKEOVER_STATE",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		40012,new NlibErrorInfo(){
			code="ACCOUNT_EXISTS",
			action=LoadRecoverActions.toTitle
		}
	}
,
{
		50000,new NlibErrorInfo(){
			code="PAYMENT_FAILED",
			action=LoadRecoverActions.toError
		}
	}
,
{
		50001,new NlibErrorInfo(){
			code="PAYMENT_ACCESS_FAIED",
			action=LoadRecoverActions.toError
		}
	}
,
{
		50002,new NlibErrorInfo(){
			code="PAYMENT_INVALID_RESPONSE",
			action=LoadRecoverActions.toError
		}
	}
,
{
		50003,new NlibErrorInfo(){
			code="UNKNOWN_PRODUCT_ID",
			action=LoadRecoverActions.toError
		}
	}
,
{
		50004,new NlibErrorInfo(){
			code="PAYMENT_PROCESSED",
			action=LoadRecoverActions.toError
		}
	}
,
{
		50005,new NlibErrorInfo(){
			code="INVALID_BUNDLE_ID",
			action=LoadRecoverActions.toError
		}
	}
,
{
		110000,new NlibErrorInfo(){
			code="GAME_ERROR",
			action=LoadRecoverActions.toError
		}
	}
,
{
		110002,new NlibErrorInfo(){
			code="GAME_NO_LOGIN_BONUS",
			action=LoadRecoverActions.toError
		}
	}
,
{
		119000,new NlibErrorInfo(){
			code="GAME_INVALID",
			action=LoadRecoverActions.toError
		}
	}
,
{
		119998,new NlibErrorInfo(){
			code="GAME_USER_INIT_FAILED",
			action=LoadRecoverActions.toError
		}
	}
,
{
		119999,new NlibErrorInfo(){
			code="GAME_INTERNAL_ERROR",
			action=LoadRecoverActions.toError
		}
	}
,
{
		121000,new NlibErrorInfo(){
			code="NEED_REGIST_AGE_LIMIT",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		130000,new NlibErrorInfo(){
			code="INVENTORY_EXTEBD_NEED_COST",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		130001,new NlibErrorInfo(){
			code="INVENTORY_EXTEBD_PAID_EXTEND_MAX",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		139000,new NlibErrorInfo(){
			code="INVENTORY_INVALID",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		139998,new NlibErrorInfo(){
			code="INVENTORY_EXTEBD_SELECT_USERDATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		139999,new NlibErrorInfo(){
			code="INVENTORY_EXTEBD_UPDATE_USERDATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		140000,new NlibErrorInfo(){
			code="PRESENT_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		140001,new NlibErrorInfo(){
			code="PRESENT_EMPTY",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		140002,new NlibErrorInfo(){
			code="PRESENT_RECEIVED",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		140003,new NlibErrorInfo(){
			code="PRESENT_NO_PRESENT",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		149000,new NlibErrorInfo(){
			code="PRESENT_INVALID",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		149005,new NlibErrorInfo(){
			code="PRESENT_FALIED_TO_SELECT_USERDATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		149006,new NlibErrorInfo(){
			code="PRESENT_FALIED_TO_UPDATE_USERDATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		149999,new NlibErrorInfo(){
			code="PRESENT_INTERNAL_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150000,new NlibErrorInfo(){
			code="FRIEND_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150001,new NlibErrorInfo(){
			code="FRIEND_MY_DATA_MAX",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150002,new NlibErrorInfo(){
			code="FRIEND_DATA_MAX",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150003,new NlibErrorInfo(){
			code="FRIEND_ALREADY_FRINED",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150004,new NlibErrorInfo(){
			code="FRIEND_ALREADY_REQUEST",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150005,new NlibErrorInfo(){
			code="FRIEND_REQUEST_MAX",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		150006,new NlibErrorInfo(){
			code="FRIEND_NO_FRIEND_REQUEST",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		151000,new NlibErrorInfo(){
			code="FRIEND_EXTEBD_NEED_COST",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		151001,new NlibErrorInfo(){
			code="FRIEND_EXTEBD_PAID_EXTEND_MAX",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		151002,new NlibErrorInfo(){
			code="FRIEND_EXTEBD_UPDATE_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159988,new NlibErrorInfo(){
			code="FRIEND_TARGET_OWN_USER",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159989,new NlibErrorInfo(){
			code="FRIEND_INVALID_UID",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159990,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_SELECT_USER_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159991,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_UPDATE_USER_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159992,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_SELECT_HELPER_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159993,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_SELECT_SNS_USER_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159994,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_UPDATE_SNS_USER_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159995,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_SELECT_FRIEND_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159996,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_UPDATE_FRIEND_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159997,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_SELECT_APPLY_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159998,new NlibErrorInfo(){
			code="FRIEND_FALIED_TO_UPDATE_APPLY_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		159999,new NlibErrorInfo(){
			code="FRIEND_INTERNAL_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160000,new NlibErrorInfo(){
			code="QUEST_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160001,new NlibErrorInfo(){
			code="QUEST_ON_QUEST",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160002,new NlibErrorInfo(){
			code="QUEST_NO_QUEST",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160003,new NlibErrorInfo(){
			code="QUEST_LOCKED",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160004,new NlibErrorInfo(){
			code="QUEST_NEED_STAMINA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160005,new NlibErrorInfo(){
			code="QUEST_OVER_ITEM_COUNT",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160006,new NlibErrorInfo(){
			code="QUEST_ILLEGAL_QUEST",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160007,new NlibErrorInfo(){
			code="QUEST_NEED_PAIDPOINT",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160008,new NlibErrorInfo(){
			code="QUEST_EVENT_SCHEDULE_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160009,new NlibErrorInfo(){
			code="QUEST_QUEST_ID_MISMATCH",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		160010,new NlibErrorInfo(){
			code="QUEST_ILLEGAL_INSTANCE",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		169994,new NlibErrorInfo(){
			code="QUEST_INVALID",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		169995,new NlibErrorInfo(){
			code="QUEST_DATA_NOT_FOUND",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		169996,new NlibErrorInfo(){
			code="QUEST_MASTER_DATA_NOT_FOUND",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		169998,new NlibErrorInfo(){
			code="QUEST_FALIED_TO_UPDATE_USERDATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		169999,new NlibErrorInfo(){
			code="QUEST_FALIED_TO_UPDATE_QUESTDATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		170000,new NlibErrorInfo(){
			code="NEWS_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		170001,new NlibErrorInfo(){
			code="NEWS_NO_NEWS_INFO",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		180000,new NlibErrorInfo(){
			code="LIBRARY_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		180001,new NlibErrorInfo(){
			code="LIBRARY_NO_LIBRARY_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		190000,new NlibErrorInfo(){
			code="BANNER_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		190001,new NlibErrorInfo(){
			code="BANNER_NO_BANNER_INFO",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		200001,new NlibErrorInfo(){
			code="INVENTORY_SELL_EMPTY",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		201011,new NlibErrorInfo(){
			code="INVENTORY_COMBINE_BASE_NOT_EXIST",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		201012,new NlibErrorInfo(){
			code="INVENTORY_COMBINE_MATERIAL_NOT_EXIST",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		201019,new NlibErrorInfo(){
			code="INVENTORY_COMBINE_BASE_LEVEL_MAX",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		201021,new NlibErrorInfo(){
			code="INVENTORY_EVOLUTION_BASE_NOT_EXIST",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		201022,new NlibErrorInfo(){
			code="INVENTORY_EVOLUTION_MATERIAL_NOT_EXIST",
			skip=true,
			action=LoadRecoverActions.noAction
		}
	}
,
{
		210000,new NlibErrorInfo(){
			code="GACHA_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		211001,new NlibErrorInfo(){
			code="GACHA_SPACE_SHORT",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		211002,new NlibErrorInfo(){
			code="GACHA_COST_SHORT",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		211003,new NlibErrorInfo(){
			code="GACHA_INVALID_TERM",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		219995,new NlibErrorInfo(){
			code="GACHA_FALIED_TO_UPDATE_RESULT_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		219996,new NlibErrorInfo(){
			code="GACHA_FALIED_TO_UPDATE_GACHA_USER_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		219997,new NlibErrorInfo(){
			code="GACHA_FALIED_TO_SELECT_PRIZE_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		219998,new NlibErrorInfo(){
			code="GACHA_FALIED_TO_SELECT_GACHA_DATA",
			action=LoadRecoverActions.noAction
		}
	}
,
{
		219999,new NlibErrorInfo(){
			code="GACHA_INTERNAL_ERROR",
			action=LoadRecoverActions.noAction
		}
	}
};
}


namespace LoadRecoverActions2{
	/// <summary>
	/// Holds the recovery delegates used by the error table, plus toRetry and toMaintenance, which
	/// the table does not reference; toTitle, toMaintenance and toLogin all reach toRetry.
	/// </summary>
	public static class LoadRecoverActions {

		/// <summary>
		/// Names that setError appends to info.From.RecoverActions and stores in info.From.error.
		/// There is no member for toResetAccount, and toMaintenanceNK records toMaintenance, so the
		/// recorded name does not always match the delegate that ran.
		/// </summary>
		public enum ActionType{
			toError,
			noAction,
			toTitle,
			toVersionUp,
			toLogin,
			toRetry,
			toMaintenance,
		}



		//Action type

		public static Action<ILoadStreamInfo> toError=(info)=>{
			// Recording comes first, so info.From already carries the error even if the message
			// lookup below throws.
			setError(info, ActionType.toError);
			// The message is split on commas: pieces 0 and 1 go to setActive as its strings and
			// piece 2 becomes the button text, so it needs at least three pieces or the indexing
			// throws. With null info the word "empty" is passed in place of the error code.
			var codes=Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toError", new object[]{(info!=null)?info.errorInfo.code:"empty"}).Split(',');

			// A single submit button, so this dialog offers no retry.
			var texts=new Dictionary<DialogController.selector, DialogController.Customize>{
				{
					DialogController.selector.submit,
					new DialogController.Customize(){
						text=codes[2],
						action=()=>{
							// Closes the dialog before switching; next_state then receives a new
							// LLState_BootFrame.
							DialogController.setActive(false, false);
							BackGroundFrame.next_state=new LLState_BootFrame();
						}
					}
				}
			};
			DialogController.setActive(new string[]{codes[0], codes[1]}, texts);

		};

		/// <summary>
		/// Records and then erases: after setError the list ends in noAction and error holds
		/// "noAction", but the two lines below set error to null and empty the whole list, earlier
		/// entries included. info must be non-null here, since info.From is read directly.
		/// </summary>
		public static Action<ILoadStreamInfo> noAction=(info)=>{
			setError(info, ActionType.noAction);
			info.From.error=null;
			info.From.RecoverActions.Clear();
		};

		/// <summary>
		/// Single-button dialog whose button opens the store page for LoaderSetting's Android
		/// bundle identifier.
		/// </summary>
		public static Action<ILoadStreamInfo> toVersionUp=(info)=>{
			setError(info, ActionType.toVersionUp);
			var codes=Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toVersionUp", new object[]{(info!=null)?info.errorInfo.code:"empty"}).Split(',');
			var texts=new Dictionary<DialogController.selector, DialogController.Customize>{
				{
					DialogController.selector.submit, 
					new DialogController.Customize(){
						text=codes[2], 
						action=()=>{
							// The dialog is not closed and no state is set here, so the dialog
							// stays up after the store is opened.
							PluginInterface.LaunchAppStore(LoaderSetting.instance.android_bundleIdentifier);
						}
					}
				}
			};	
			DialogController.setActive(new string[]{codes[0], codes[1]}, texts);
		};


		/// <summary>
		/// Two-button dialog: yes retries the same load, no leaves for the boot frame. Its message
		/// needs at least four comma-separated pieces.
		/// </summary>
		public static Action<ILoadStreamInfo> toTitle=(info)=>{
			setError(info, ActionType.toTitle);
			var codes=Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toTitle", new object[]{(info!=null)?info.errorInfo.code:"empty"}).Split(',');
			var texts=new Dictionary<DialogController.selector, DialogController.Customize>{
				{
					DialogController.selector.yes,
					new DialogController.Customize(){
						text=codes[2],
						action=()=>{
							DialogController.setActive(false, false);
							// Closes the dialog, then toRetry appends toRetry after toTitle in
							// RecoverActions and calls info.From.Reload.
							toRetry(info);
						}
					}
				},
				{
					DialogController.selector.no,
					new DialogController.Customize(){
						text=codes[3],
						action=()=>{
							DialogController.setActive(false, false);
							BackGroundFrame.next_state=new LLState_BootFrame();
						}
					}
				}		
			};
			DialogController.setActive(new string[]{codes[0], codes[1]}, texts);

		};

		/// <summary>
		/// Runs a login check as an additive state instead of a dialog and retries the failed load
		/// once that check finishes.
		/// </summary>
		public static Action<ILoadStreamInfo> toLogin=(info)=>{
			setError(info, ActionType.toLogin);
			bool init=true;
			var state=new LLState_LoginCheck(init);			
			// Runs when the login check completes: the state is first removed from
			// LocationEntityBase<LoginCheck>, then the load is retried, then the wait flag for
			// this info is released.
			state.execute_action=()=>{
				LocationEntityBase<LoginCheck>.RemoveLocation(state);
				//リトライが長すぎるとStackOverflowしてしまうので、waitingは抜ける
				toRetry(info);
				LoadBase.isWaiting(false, info.GetHashCode());
			};
			// The wait flag is set before the state is pushed; both this call and the release use
			// info.GetHashCode() as the key, so they must refer to the same info object.
			LoadBase.isWaiting(true, info.GetHashCode());
			// Set as additive_state, whereas toError and toTitle replace next_state.
			BackGroundFrame.additive_state=state;;
		};

		/// <summary>
		/// Shared retry path: records toRetry and asks the source loader to reload. info must be
		/// non-null, since info.From is read unconditionally.
		/// </summary>
		public static Action<ILoadStreamInfo> toRetry=(info)=>{
			setError(info, ActionType.toRetry);
			info.From.Reload();		
		};

		/// <summary>
		/// Same flow as toTitle with its own message key; the table sends code 11000 to
		/// toMaintenanceNK, not here.
		/// </summary>
		public static Action<ILoadStreamInfo> toMaintenance=(info)=>{
			setError(info, ActionType.toMaintenance);
			var codes=Messages.get(BackGroundFrame.getInstance().transform, "RecoverActions.toMaintenance", new object[]{(info!=null)?info.errorInfo.code:"empty"}).Split(',');
			var texts=new Dictionary<DialogController.selector, DialogController.Customize>{
				{
					DialogController.selector.yes,
					new DialogController.Customize(){
						text=codes[2],
						action=()=>{
							DialogController.setActive(false, false);
							toRetry(info);
						}
					}
				},
				{
					DialogController.selector.no,
					new DialogController.Customize(){
						text=codes[3],
						action=()=>{
							DialogController.setActive(false, false);
							// Same exit as toError's button: a new boot frame through next_state.
							BackGroundFrame.next_state=new LLState_BootFrame();
						}
					}
				}		
			};
			DialogController.setActive(new string[]{codes[0], codes[1]}, texts);
		};

		/// <summary>
		/// Offers to wipe the local account. The message arguments are the response's result_code
		/// and data_status rather than the error name, and the split needs at least four pieces.
		/// </summary>
		public static Action<ILoadStreamInfo> toResetAccount=(info)=>{
			var codes=getMessageNoaccount(new object[]{info.From.response_container.result_code, info.From.response_container.data_status});
			var texts=new Dictionary<DialogController.selector, DialogController.Customize>{
				{
					DialogController.selector.yes,
					new DialogController.Customize(){
						text=codes[2],
						action=()=>{
							DialogController.setActive(false, false);
							// Runs before Reboot, so the deletion is finished when the reboot
							// starts.
							Account.DeleteAll();
							// FindObjectOfType returns null when no active OnBoot exists, and the
							// call would then throw. The callback passed to Reboot invokes the
							// action it receives immediately.
							UnityEngine.Object.FindObjectOfType<OnBoot>().Reboot((exec)=>{
								exec();
							});
						}
					}
				},
				{
					DialogController.selector.no,
					new DialogController.Customize(){
						text=codes[3],
						action=()=>{
							Action callback=()=>{
								BackGroundFrame.next_state=new LLState_BootFrame();
								//protocolに保持したengineをクリアしてしまわないと、復旧後のロードが古いengineのままになり
								//ロードが止まってしまう
								QueboxCollection.ClearInstance();
								Debug.Log("QueboxCollection.ClearInstance");	
							};
							// Unlike the other handlers, this passes the callback instead of
							// false, so the state change and the collection clear go to setActive
							// together with the close request.
							DialogController.setActive(false, callback);
						}
					}
				}
			};
			DialogController.setActive(new string[]{codes[0], codes[1]}, texts);
		};

		/// <summary>
		/// Records toMaintenance, closes any open dialog and pushes LLState_ServerMaintenance as an
		/// additive state. It reads no localized message, so it has no comma-count requirement.
		/// </summary>
		public static Action<ILoadStreamInfo> toMaintenanceNK=(info)=>{
			setError(info, ActionType.toMaintenance);
			// Given to the maintenance state; when invoked it moves to a new boot frame.
			var next=new Action(()=>{
				BackGroundFrame.next_state=new LLState_BootFrame();
			});
			DialogController.setActive(false, false);
			BackGroundFrame.additive_state=new LLState_ServerMaintenance(next);
		};

		/// <summary>
		/// Always logs the action name and the loader type ("null" when info is null). Only with
		/// non-null info does it append t to info.From.RecoverActions and store its name in
		/// info.From.error, so repeated recoveries accumulate in the list.
		/// </summary>
		static void setError(ILoadStreamInfo info, ActionType t){
			Debug.LogWarning("RecoverActions: {0}   {1}", new object[]{t.ToString(), (info!=null)?info.From.GetType().ToString():"null"});
			if(info!=null){
				info.From.RecoverActions.Add(t);
				info.From.error=t.ToString();
			}
		}				
		/// <summary>
		/// Reads the no-account message and splits it on commas; a null argument array is replaced
		/// by an empty one, so the lookup never receives null.
		/// </summary>
		static string[] getMessageNoaccount(object[] obj=null){
			return Messages.get(BackGroundFrame.getInstance().transform, "LoadJsons_LoginCheckparams.noaccount", obj??new object[]{}).Split(',');
		}

	}


}
