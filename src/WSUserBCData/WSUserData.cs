/*
 * Plain data classes whose public properties and fields carry the payloads of the room, matching
 * and battle events. Each event class has the same name as a string in rcvEventId or sendEventId.
 * Most events carry vsid. The battle state nests ObjBattleData, ObjUnit, ObjUnitData, ObjVec3 and
 * ObjQuot. Each class has a parameterless constructor, stated or implicit, so a reflection-based
 * mapper such as LitJson's can create it.
 */
using LitJson;

namespace WSUserBCData {
	public class RoomOut {
		public int reason { get; set; }
	}

	public class RoomOutResp {
		public int result { get; set; }
	}

	public class RoomInNotify {
		public string vsid { get; set; }
		public string roomId { get; set; }
	}

	public class RoomOutNotify {
		public string vsid { get; set; }
		public string roomId { get; set; }
	}

	public class RoomInfoResp {
		public string roomId { get; set; }
		public int maxMember { get; set; }
		public double opMaxTime { get; set; }
		public double opInterval { get; set; }
		public double continueTime { get; set; }
		public double respTimeout { get; set; }
		public string location { get; set; }
	}

	public class MatchingUserDataNotify {
		public string vsid { get; set; }
		public string gameuserId { get; set; }
		/// <summary>
		/// unit1 and unit2 each hold only an id and level pair.
		/// </summary>
		public ObjUnitView unit1 { get; set; }
		public ObjUnitView unit2 { get; set; }
		public string lsId { get; set; }
		public int hp { get; set; }
		public int attack { get; set; }
		public string name { get; set; }
	}

	public class QuestReadyNotify {
		public string vsid { get; set; }
	}

	public class QuestStartNotify {
		public string vsid { get; set; }
	}

	public class RcvQuestStartNotify {
		public string vsid { get; set; }
	}

	public class ObjUnitView {
		public int id { get; set; }
		public int level { get; set; }
	}

	public class GameStepNotify {
		public string vsid { get; set; }
		public int type { get; set; }
		public int step { get; set; }
		public bool isSync { get; set; }
		/// <summary>
		/// Holds the full battle snapshot: turn, both sides' units, attackCount and bsGauge.
		/// </summary>
		public ObjBattleData bData { get; set; }
	}

	public class RcvGameStepNotify {
		public string vsid { get; set; }
		public int type { get; set; }
		public int step { get; set; }
	}

	public class BlockEndNotify {
		public string vsid { get; set; }
		public int block { get; set; }
	}

	public class RcvBlockEndNotify {
		public string vsid { get; set; }
		public int block { get; set; }
	}

	public class ContinueNotify {
		public string vsid { get; set; }
		public string cid { get; set; }
		public int select { get; set; }
	}

	public class RcvContinueNotify {
		public string vsid { get; set; }
		public string cid { get; set; }
	}

	public class ContinueOperateNotify {
		public string vsid { get; set; }
		public double time { get; set; }
	}

	public class RetireNotify {
		public string vsid { get; set; }
	}

	public class OperateDataNotify {
		public string vsid { get; set; }
		public int chrId { get; set; }
		public ObjVec3 dir { get; set; }
		public int mouseInfo { get; set; }
		public double time { get; set; }
	}

	public class LaunchNotify {
		public string vsid { get; set; }
		public int chrId { get; set; }
		public ObjVec3 dir { get; set; }
	}

	public class PatternChatNotify {
		public string vsid { get; set; }
		public int chrId { get; set; }
		public int msgId { get; set; }
	}

	public class SkillUseNotify {
		public string vsid { get; set; }
		public int useUnitId { get; set; }
	}

	public class BreakImpactNotify {
		public string vsid { get; set; }
	}

	public class ObjBattleData {
		public int turn { get; set; }
		public ObjUnit playerUnit { get; set; }
		public ObjUnit enemyUnit { get; set; }
		public int[] attackCount { get; set; }
		public double bsGauge { get; set; }
	}

	public class ObjVec3 {
		/// <summary>
		/// Leaves all three components at 0.0.
		/// </summary>
		public ObjVec3() {
		}
		public ObjVec3( double x, double y, double z ) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public double x { get; set; }
		public double y { get; set; }
		public double z { get; set; }
	}

	public class ObjQuot {
		public ObjQuot() {
		}
		/// <summary>
		/// Four components, in x, y, z, w order. ObjUnitData.dir uses this type.
		/// </summary>
		public ObjQuot( double x, double y, double z, double w ) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public double x { get; set; }
		public double y { get; set; }
		public double z { get; set; }
		public double w { get; set; }
	}

	public class ObjUnit {
		/// <summary>
		/// A public field, not a property. The parameterless constructor leaves it null.
		/// </summary>
		public ObjUnitData[] unit;
		public ObjUnit() {
		}
		public ObjUnit( ObjUnitData[] data ) {
			// Stores the array reference as given, so later changes to the caller's array show
			// through.
			unit = data;
		}
	}

	public class ObjUnitData {
		/// <summary>
		/// Public fields like ObjUnit.unit; pos and dir reuse the ObjVec3 and ObjQuot types.
		/// </summary>
		public ObjVec3 pos;
		public int hp;
		public ObjQuot dir;
		public int useSkillTurn;
		public int skillKeepTurn;
	}
}
