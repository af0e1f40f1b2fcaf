/*
 * Applies startup settings per platform. The shared execute sets the frame rate and asset cache
 * limits from LoaderSetting and logs the resulting cache figures. The Android variant then runs
 * two embedded blobs through PackUtility with constant keys. It passes the first as text to in-app
 * purchase setup and the second as bytes to SSL verification for the server. The iOS variant
 * registers the server with the plugin and sets up purchases with no key data.
 */
using UnityEngine;
using System;

public abstract class IPlayerSetting
{
	protected const int GAME_ID        = 1;
	protected const string SERVER_URL  = "*.game-server.example";
	protected const bool IsEnableSSLCheck = true;
	protected const bool IsEnableSSLRootCheck = false;


	public virtual void execute ()
	{
		Application.targetFrameRate = LoaderSetting.instance.targetFrameRate;
		// A negative setting leaves the cache value unchanged.
		if(LoaderSetting.instance.expirationDelay >= 0)
		{
			Caching.expirationDelay        = LoaderSetting.instance.expirationDelay;
		}
		if(LoaderSetting.instance.maximumAvailableDiskSpace >= 0)
            Caching.maximumAvailableDiskSpace = LoaderSetting.instance.maximumAvailableDiskSpace * 1024L * 1024L;
       	Debug.Log("* Caching.expirationDelay:{0} Day\n* Caching.maximumAvailableDiskSpace: {1}/{2} MB \n{3}"
       		, 
       		Caching.expirationDelay / 60 / 60 / 24,
	        Caching.spaceOccupied / 1024L / 1024L, 
	        Caching.maximumAvailableDiskSpace / 1024L / 1024L, "");
	}
}

public class PlayerSettingStandalone : IPlayerSetting
{
}

public class PlayerSetting_Android : IPlayerSetting
{

	const string cryptKey = "CRYPT_KEY_PLACEHOLDER";
	const string cryptSSLKey = "CRYPT_SSL_KEY_PLACEHOLDER";

	public void execute()
	{
		base.execute();

		byte[] data = null;
		string decrypted_data = null;

		string pack_base64 = "czrSpgfFkjISHyKjiVcoFjjPor312KkwrU4vebXaoeFEO+yTOk8Y5qNPzephGkgVUeVc8iwv49keCO9U7JLqVUEY4LBh3WGbBQx8EgD8a38MAhRfj3RPxCTOqoTuubZX3912MwnGsVV7XpZn7ig0qZQoJoJFHcgl2pCgE+YxgUAgf8dD7MMBGUP5WvaPFqyFyKceUM7Gc4sYfgWXHUNcr1f8yfojb6T3MBNC4krb6LyWDHX+BmOK/TAXpcwMN5pbvYJGhhJ+PN6Gbfh01kvJBbBGTYz2w87ne9U4+wkdO6E4gB54tEpHlERSgROcOMWYKIP32/D6Xvihvw7daY6zSalNaoE2l1KctlMDmJxQcAO47HHpmpMQ15JhmqeybjbXl3Qi8GJVYoBZgXzXINeLbML2QJiGXDBmdS0zJtg9JZCYdsVj+xBhIEvwB7Ikgj9jP7ByN1Rl3B2sG7yYzCXPVxF4KBqzMAwP6VUw6HhQit0zuMpigmWuByCwxUqNo+iP7LXG+3VhAJw=";
		string pem_base64 = "7kFc4HVK7oIGL7WlYZ4m5aESKIuMwlLupkDdx27ugKnrpIotK4mhBA7fdJGMsx0RrtwItYk3VRfs5nGb3Ej4GEwCeFXsU62RxOM6fLdxKPDrFpySyY4uIfOUQPQ+IsRJIRX1YySPmD9iQrgKQPjtDFvH0wxSiFS4Nhd5iY/L7O9ZRFcOjRDsOGJhv6TRX0hvx3ZPotyPI0DO/oBLqMMqjDamApepZpUyjJBgMPWOY6SErthZKvbqE6gPHt3N8Ua/9rRsQtWYaJbHCIsUtwzbHAcUTbCjU8jSIcTusMid0JvuYgDQocEZ5nTFwq8BTKWRprIACvRFJavYOeQbr1m2AXTm9IG6mKVnDROoAAs3NVbLurezZf18vSw04U4BPS8Qae/mslSE";

		data = Convert.FromBase64String(pack_base64);
		// data is read again afterwards, so this call transforms the buffer in place over its full
		// length before it is read as UTF-8 text.
		PackUtility.cryptDataFromKey(false, data, 0, data.Length, cryptKey, true);
		decrypted_data = System.Text.Encoding.UTF8.GetString(data);

		// *** 秘密鍵をセットアップ ***
		InAppPurchaseManager.GetInstance().Setup(GAME_ID, decrypted_data);

		data = Convert.FromBase64String(pem_base64);
		PackUtility.cryptDataFromKey(false ,data , 0, data.Length, cryptSSLKey, true);
		// This second buffer goes to VerifySSL as raw bytes, not converted to text as the first
		// was.
		PluginInterface.VerifySSL(SERVER_URL, data, 	IsEnableSSLCheck, true);
	}
}

public class PlayerSetting_iOS : IPlayerSetting
{
	public void execute()
	{
		base.execute();
		PluginInterface.SetAuthFilename(SERVER_URL);
		// *** 秘密鍵をセットアップ ***
		InAppPurchaseManager.GetInstance().Setup(GAME_ID, null);
	}
}
