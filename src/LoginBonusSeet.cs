using System;

/// <summary>
/// A login bonus sheet: the stamp just received (1-based; 0 when none), the next one, and the prizes
/// of every stamp, grouped by stamp.
/// </summary>
[Serializable]
public class LoginBonusSeet : ISetting
{
	public int now_stamp_number { get; set; }
	public int next_stamp_number { get; set; }
	public StampData[] bonus_prize_list { get; set; }
}
