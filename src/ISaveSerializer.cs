/// <summary>
/// シリアライザする処理を実装する
/// </summary>
public interface ISaveSerializer 
{
	/// <summary>
	/// Turns a class instance into bytes; Deserialize turns them back.
	/// </summary>
	byte[] Serialize<T> ( T data ) where T : class;
	T Deserialize<T> ( byte[] encryptbytes ) where T : class;

	/// <summary>
	/// Save text storage by path: write, read and delete.
	/// </summary>
	void createSaveData( string path , string _data );
	string readSaveData( string path );
	void deleteSaveData( string path );
}
