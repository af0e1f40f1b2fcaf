using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The step enums and small records the battle's other parts share.
/// </summary>
public partial class BattleSystem : SystemBase<BattleSystem>
{
	/// <summary>
	/// Game steps, in the order MoveGameStep handles them. UNKNOWN (negative) means "no order".
	/// The values travel raw in co-op continue messages: 19 is the forced retreat (RETIRE,
	/// RoomEventContinue), so RETIRE keeps that value.
	/// </summary>
	public enum eGSTEP
	{
		UNKNOWN = -1,
		SETUP = 0,
		APPEAR_BOSS,
		READY,
		WAVE_CUTIN,
		INIT,
		MAIN,
		CLEAR,
		CLEAR_TAP_WAIT,
		STAGE_CLEAR,
		STAGE_CLEAR_TAP_WAIT,
		STAGE_CLEAR_GET_WAIT,
		NEXT_BLOCK,
		ALL_REVIVE,
		FAILED,
		CONTINUE_WAIT,
		RETIRE = 19,
		RESULT,
		EXIT,
		END,
	}

	/// <summary>
	/// mFailedF bits: why the quest failed. The team falling (bit 1) is the failure a continue
	/// clears; CheckFail ends the main step on either bit.
	/// </summary>
	public enum RESULT_CONDITION : uint
	{
		ZAKO_ESCAPE = 1,
		BOSS_ESCAPE = 2,
	}

	/// <summary>The mFailedF bits a continue clears (the same bits as RESULT_CONDITION).</summary>
	public enum eFailedF : uint
	{
		CONTINUE = 1,
		EXIT = 2,
	}

	/// <summary>Main steps inside eGSTEP.MAIN. UNKNOWN (negative) means "no order".</summary>
	public enum eMSTEP
	{
		UNKNOWN = -1,
		PL_ENTRY = 0,
		GAME_PLAY,
		INPUT_WAIT,
		PL_WAITSTART,
		PL_ATTACKSTART,
		PL_ATTACK,
		PL_ACTIVESKILL,
		PL_FEVERATTACK,
		PL_FEVEREND,
		USE_ITEM,
		EM_ATTACK,
		PL_ESCAPES,
		PL_REENTRY,
		SYNC,
		DEMO_WAIT,
		DEMO_WAIT_ENEMY,
		DEMO_WAIT_ENEMYENTRY,
		DEMO_WAIT_BOSS,
		DEMO_WAIT_KILL_BOSS,
		BREAKSHOT_DEMO_WAIT,
		BREAK_RESTART,
		GAME_END,
	}

	/// <summary>
	/// Steps of moving on to the next block (wave). The order fields start at their default, so
	/// UNKNOWN is 0 and "order > UNKNOWN" means an order is pending.
	/// </summary>
	public enum eNBSTEP
	{
		UNKNOWN = 0,
		INIT,
		TAP_WAIT,
		GET_WAIT,
		FADEOUT,
		SET,
		WAIT,
		FADEIN,
		END,
	}

	/// <summary>Steps of the treasure get-wait after a stage clear; UNKNOWN (0) means "no order", as in eNBSTEP.</summary>
	public enum eGWSTEP
	{
		UNKNOWN = 0,
		REVIVE,
		ROCKET,
		FALL_UI,
		END,
	}

	/// <summary>Enemy-attack sub steps (mEnemyAtkStep); no step is used yet.</summary>
	public enum eEASTEP
	{
	}

	/// <summary>
	/// Size band of the attack triangle, graded by its perimeter against TRI_AREA_RATE_1..4
	/// (GetTriangleScaleRate); the bonus tables are keyed by it.
	/// </summary>
	public enum eTryAreaRate
	{
		TOO_SMALL,
		MIN,
		MIN_PLUS,
		BASE,
		MAX,
		MAX_PLUS,
	}

	/// <summary>The teacher's face in the header, in the order of its sprites UI_teacher_face_02..06.</summary>
	public enum eFacePattern
	{
		NAME,
		MARU,
		DERE,
		KUWA,
		ASE,
	}

	/// <summary>A team skill that fired: the three members sorted by type (mChr), in tap order (mChrOrder), and its setting.</summary>
	public class SkillInfo
	{
		public AppCharacter[] mChr = new AppCharacter[3];
		public AppCharacter[] mChrOrder = new AppCharacter[3];
		public TeamSkillSetting mSkill;
	}

	/// <summary>Where a character is sent: the point to move to and the object aimed at.</summary>
	public class TargetInfo
	{
		public Vector3 mMoveTargetPos;
		public GameObject mTargetObj;
	}

	/// <summary>A callback that runs only while its owner object is set.</summary>
	public struct CallBack
	{
		public GameObject mObj;
		public Action mFunc;
	}

	/// <summary>A listener of step changes, registered by its owner.</summary>
	public class StepChangeCaller<T>
	{
		public MonoBehaviour mOwner;
		public Action<T> mCallBack;
	}

	/// <summary>
	/// In the first tutorial stage a character's SP skill fires only in the attack that opens the
	/// SP skill lesson (the step after the last guided combo input).
	/// </summary>
	private bool ChkTutorialSpSkill(AppCharacter chr)
	{
		return mTutorialStepBattle == Account.eTutorialStep.BATTLE_SPSKILL;
	}

	/// <summary>The closing guide edge of the triangle is drawn only in the first tutorial stage.</summary>
	private bool ChkTutorialGuideline()
	{
		return Quest.getInstance().IsFirstTutorialStage();
	}

	/// <summary>The players' state carried from one block (wave) to the next, by PlList1 index.</summary>
	public struct NEXT_BLOCK_TAKEOVER_DATA
	{
		public int[] PlayerUseSPSkillCount;
		public int[] PlayerSPSkillKeepTurn;
		public int[] PlayerLife;
		public List<ChrDefine.eSPSkill>[] PlayerEffectiveSPSkillList;
		public bool[] PlayerIsUseSPSkill;
	}

	/// <summary>A living player in the turn-order preview.</summary>
	public class ALIVE_PL_LIST
	{
		public AppCharacter Chr;
		public int AtkIndex;
	}

	/// <summary>A living enemy in the turn-order preview, with a copy of its attack countdown.</summary>
	public class ALIVE_EM_LIST
	{
		public AppCharacter Chr;
		public int AtkCount;
		public int AtkCountMax;
	}
}
