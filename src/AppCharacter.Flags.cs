using UnityEngine;

/// <summary>
/// Names of the flag bits the battle tests on a character. The bits follow ChrDefine's flag
/// words (CHRF for mChrF, PRGF for mPrgF, NOTF for mNotF, ANMF for mAnmF), where the rest of
/// the code tests them as plain numbers.
/// </summary>
public partial class AppCharacter : MonoBehaviour
{
	/// <summary>mChrF: stopped, the per-frame update is skipped (CHRF.NOACTIVE).</summary>
	public const uint FLAG_STOP = ChrDefine.CHRF.NOACTIVE;
	/// <summary>mChrF: killed (CHRF.DEAD); isDead tests it.</summary>
	public const uint FLAG_DEAD = ChrDefine.CHRF.DEAD;
	/// <summary>mPrgF: shown on the field (the free PRGF bit 11).</summary>
	public const uint FLAG_DRAW = ChrDefine.PRGF._11;
	/// <summary>mNotF: kept out of the field bounds while entering (ChrDefine.eBitNotPattern.NOVTAB).</summary>
	public const uint FLAG_NSTOP = (uint)ChrDefine.eBitNotPattern.NOVTAB;
	/// <summary>mAnmF: the neutral state a step can leave at any time (ANMF.STAND, as the other move animations set).</summary>
	public const uint FLAG_ANM_CANCEL = ChrDefine.ANMF.STAND;

	/// <summary>mChrF bits of an enemy's life on the field.</summary>
	public enum eChrFlg : uint
	{
		/// <summary>Dead (CHRF.DEAD).</summary>
		CHR_DEAD = ChrDefine.CHRF.DEAD,
		/// <summary>Escaping off the field (CHRF.PLESCAPES, bit 28).</summary>
		ACT_ESCAPES = ChrDefine.CHRF.PLESCAPES,
		/// <summary>On the field and alive, so it can be aimed at (bit 29; cleared when it dies).</summary>
		ATTACK_TARGET = ChrDefine.CHRF.ENENTRY,
		/// <summary>A boss that has appeared and is still alive (bit 29).</summary>
		OPEN = ChrDefine.CHRF.ENENTRY,
	}

	/// <summary>mChrF: entered the battle (CHRF.ENENTRY, bit 29).</summary>
	public enum eCHRF : uint
	{
		E_BATTLE = ChrDefine.CHRF.ENENTRY,
	}

	/// <summary>mChrF: a character in use on the field (bit 29).</summary>
	public enum CHARACTER : uint
	{
		INUSE = ChrDefine.CHRF.ENENTRY,
	}

	/// <summary>
	/// mPrgF: the enemy is taking its turn (PRGF.ATTACK, bit 10); TurnCharge clears it when the
	/// turn counter reloads.
	/// </summary>
	public enum ePRGF : uint
	{
		WAIT = ChrDefine.PRGF.ATTACK,
	}

	/// <summary>Move codes for SetMoveDelegate.</summary>
	public struct eMOVE
	{
		/// <summary>Move to the target picked by the AI and attack it (MoveUpdateTarget).</summary>
		public const int ACTION = 9;
	}
}
