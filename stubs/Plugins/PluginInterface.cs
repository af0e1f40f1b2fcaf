// Stand-in for the game's native PluginInterface bridge (Android/iOS): GZDeflate really gzips; the rest keep what they were given and answer as a device without push registration.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public static class PluginInterface
{
	/// <summary>
	/// The app's version as the store build carries it; LoaderSetting.CLIENT_VERSION holds the same.
	/// </summary>
	public const string AppVersion = "1.01.00";

	public static bool Initialized { get; private set; }

	/// <summary>
	/// The host name the SSL check was set up for, and whether the check is on.
	/// </summary>
	public static string SslHost { get; private set; }

	public static bool SslCheckEnabled { get; private set; }

	public static string AuthFilename { get; private set; }

	/// <summary>
	/// The bundle ids the store was opened for, oldest first.
	/// </summary>
	public static readonly List<string> LaunchedStoreIds = new List<string>();

	public static void Initialize()
	{
		Initialized = true;
	}

	public static void VerifySSL(string host, byte[] pem, bool enable, bool allowSubdomains)
	{
		SslHost = host;
		SslCheckEnabled = enable;
	}

	public static void SetAuthFilename(string filename)
	{
		AuthFilename = filename;
	}

	/// <summary>
	/// The device's push registration id; this device has none, so it is empty.
	/// </summary>
	public static string GetPushIDString()
	{
		return string.Empty;
	}

	public static string GetAppVersion()
	{
		return AppVersion;
	}

	public static void LaunchAppStore(string bundleIdentifier)
	{
		LaunchedStoreIds.Add(bundleIdentifier);
	}

	/// <summary>
	/// Compresses the first length bytes of src in gzip format at the given level (0-9) into dest
	/// and returns the compressed length, or -1 when it does not fit in dest.
	/// </summary>
	public static int GZDeflate(byte[] dest, byte[] src, int length, int level)
	{
		MemoryStream output = new MemoryStream();
		using (GZipStream gzip = new GZipStream(output, new ZLibCompressionOptions { CompressionLevel = level }, true))
		{
			gzip.Write(src, 0, length);
		}
		if (output.Length > dest.Length)
		{
			return -1;
		}
		output.Position = 0;
		return output.Read(dest, 0, (int)output.Length);
	}
}
