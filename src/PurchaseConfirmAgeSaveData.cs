/// <summary>
/// 課金確認画面補助セーブデータ
/// </summary>
public class PurchaseConfirmAgeSaveData : ISavedata
{
	/// <summary>年</summary>
	public int year { get; set; }
	/// <summary>月</summary>
	public int month{ get; set; }
	/// <summary>日</summary>
	public int day{ get; set; }
}
