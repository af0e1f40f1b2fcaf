/*
 * String constants naming the events on the send side. Apart from ROOMOUT and ROOMINFO, each value
 * repeats the same string in rcvEventId, so an event name is shared in both directions. There is
 * no ROOMOUT_NOTIFY entry here.
 */
namespace WSUserSendEvent {
	public class sendEventId {
		/// <summary>
		/// "RoomOut" matches the RoomOut class carrying a reason code; the receive side gets
		/// RoomOutResp.
		/// </summary>
		public const string ROOMOUT = "RoomOut";
		public const string ROOMINFO = "RoomInfo";
		public const string ROOMIN_NOTIFY = "RoomInNotify";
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
