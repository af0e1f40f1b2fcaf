/// <summary>
/// Named bits of the character flag words that the ChrDefine structs don't name for this game.
/// </summary>
public static class FlagDefine
{
	/// <summary>mEt2F bits (the ChrDefine.ET2F word).</summary>
	public enum et2_f : uint
	{
		KIND_TREASURE = ChrDefine.ET2F.TREASURE,	// 宝箱（取得済み）
		DASH_TO_STEP = ChrDefine.ET2F._29,			// ダッシュからステップへ（軌跡エフェクトを変える）
	}
}
