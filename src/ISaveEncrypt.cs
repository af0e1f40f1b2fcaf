/// <summary>
/// 暗号化や複合化を担当する処理を実装する
/// </summary>
public interface ISaveEncrypt 
{
	/// <summary>
	/// Encrypts plain bytes.
	/// </summary>
	byte[] encode( byte[] dec );
	/// <summary>
	/// Decrypts bytes produced by encode.
	/// </summary>
	byte[] decode( byte[] enc );
}
