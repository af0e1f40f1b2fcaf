/**
 * 記録用データ【ユーザー情報】
 */
public class Savedata_Title : ISavedata {
	public Savedata_Title() {
		agreement = false;
		sound = false;

		userUid = 0;
		nickname = string.Empty;
	}

	/// <summary>
	/// The nickname is always copied, but userUid only when it is non-null, so a profile without an
	/// ID keeps the previously stored ID.
	/// </summary>
	public void SetUserProfile( UserProfile profile ) {
		if( profile.userUid != null ) {
			userUid = (int)profile.userUid;
		}
		nickname = profile.nickname;
	}
	public void ClearUserProfile() {
		userUid = 0;
		nickname = string.Empty;
	}

	// 同意書1
	public bool		agreement	{get;set;}
	// 同意書2
	public bool		sound		{get;set;}

	// ユーザーID
	public int			userUid 	{get;set;}
	// ユーザーニックネーム
	public string		nickname	{get;set;}

	// ユーザーID数値12桁
	public string		userUidD12 {
		get {
			// The ID is zero-padded to twelve digits, so userUid 42 gives "000000000042".
			return string.Format("{0:D12}", userUid );
		}
	}
}
