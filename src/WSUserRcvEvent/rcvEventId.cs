/*
 * String constants naming the events handled on the receive side. Each value is spelled exactly
 * like a payload class in WSUserBCData, from RoomOutResp to BreakImpactNotify. The constants are
 * const, so their values are compiled into every caller, and changing one requires rebuilding the
 * code that uses it.
 */
namespace WSUserRcvEvent {
	public class rcvEventId {
		/// <summary>
		/// The two room results use the Resp suffix; every other entry uses Notify.
		/// </summary>
		public const string ROOMOUT_RESP = "RoomOutResp";
		public const string ROOMINFO_RESP = "RoomInfoResp";
		public const string ROOMIN_NOTIFY = "RoomInNotify";
		public const string ROOMOUT_NOTIFY = "RoomOutNotify";
		public const string MATCHING_USER_DATA_NOTIFY = "MatchingUserDataNotify";
		public const string QUEST_READY_NOTIFY = "QuestReadyNotify";
		public const string QUEST_START_NOTIFY = "QuestStartNotify";
		public const string RCV_QUEST_START_NOTIFY = "RcvQuestStartNotify";
		public const string GAME_STEP_NOTIFY = "GameStepNotify";
		public const string RCV_GAME_STEP_NOTIFY = "RcvGameStepNotify";
		public const string BLOCK_END_NOTIFY = "BlockEndNotify";
		public const string RCV_BLOCK_END_NOTIFY = "RcvBlockEndNotify";
		public const string CONTINUE_NOTIFY = "ContinueNotify";
		public const string RCV_CONTINUE_NOTIFY = "RcvContinueNotify";
		public const string CONTINUE_OPERATE_NOTIFY = "ContinueOperateNotify";
		public const string RETIRE_NOTIFY = "RetireNotify";
		public const string OPERATE_DATA_NOTIFY = "OperateDataNotify";
		public const string LAUNCH_NOTIFY = "LaunchNotify";
		public const string PATTERN_CHAT_NOTIFY = "PatternChatNotify";
		public const string SKILL_USE_NOTIFY = "SkillUseNotify";
		public const string BREAK_IMPACT_NOTIFY = "BreakImpactNotify";
	}
}
