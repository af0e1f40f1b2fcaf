using UnityEngine;

/// <summary>
/// Brings the enemies onto the field wave by wave. Each enemy belongs to wave mEntryIdx
/// (0-based, from its EnemySetting row); mWave counts the waves that have entered, so before an
/// entry it is the index of the coming wave and during a wave it is that wave's 1-based number.
/// </summary>
public class EnemyControlSystem : SystemBase<EnemyControlSystem>
{
	public int mWave = 0;
	/// <summary>The last wave's index.</summary>
	public int mWaveMax = 0;

	public int getWaveMax()
	{
		return mWaveMax;
	}

	/// <summary>Reads the waves from the enemy list and keeps the enemies of coming waves off the field.</summary>
	public void SetUpWave()
	{
		mWaveMax = 0;
		foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList)
		{
			if (chr == null) { continue; }
			mWaveMax = Mathf.Max(mWaveMax, chr.mEntryIdx);
			if (chr.mEntryIdx >= mWave)
			{
				chr.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>True when the coming wave has a boss.</summary>
	public bool chkEntryBoss()
	{
		foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList)
		{
			if (chr != null && chr.mEntryIdx == mWave && chr.IsBoss)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The start order: the coming wave's enemies enter the battle.</summary>
	public void setActive(bool active)
	{
		if (!active) { return; }
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		foreach (AppCharacter chr in battle.EmList)
		{
			if (chr == null || chr.mEntryIdx != mWave) { continue; }
			chr.gameObject.SetActive(true);
			Utility.orFLAG(ref chr.mChrF, (uint)AppCharacter.eCHRF.E_BATTLE);
			Utility.clrFLAG(ref chr.mChrF, AppCharacter.FLAG_STOP);
			battle.EmEntryList.Add(chr);
			chr.animReq(AnimBase.eANIMNO.ENEMY_ENTRYNORMAL, 0.0f, false);
		}
		mWave++;
	}
}
