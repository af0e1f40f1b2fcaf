/*
 * Builds the POST parameter dictionaries for account requests and reads Android device identifiers
 * through Unity's Java bridge. LoginParameter collects the stored gameuser_id and password, the
 * locale and the push ID. JoinParameter appends device identifiers only when USE_GARRIREX_IXDARIO
 * is on. isWiFiNotFound uses the same identifiers to judge connectivity.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NlibAccountPostParameter{

    /// <summary>
    /// The Wi-Fi system service, fetched on the first getMacAddress call and reused afterwards.
    /// </summary>
    private AndroidJavaObject mWiFiManager;



	/// <summary>
	/// Androidチェック
	/// </summary>
	/// <returns>The logs.</returns>
	public List<string> androidcheck(){
		// Calls each identifier getter once and returns one log entry per identifier, each
		// followed by three newlines.
		List<string> logs = new List<string>();
		logs.Add (string.Format ("androidcheck | getAndroidId() {0}\n\n\n", getAndroidId ()));
		logs.Add (string.Format ("androidcheck | getICCID(): {0}\n\n\n", getICCID ()));
		logs.Add (string.Format ("androidcheck | getIMSI(): {0}\n\n\n", getIMSI ()));
		logs.Add (string.Format ("androidcheck | getMacAddress(): {0}\n\n\n", getMacAddress ()));
		logs.Add (string.Format ("androidcheck | getIMEI(): {0}\n\n\n", getIMEI ()));
		return logs;
	}

    public bool isWiFiNotFound(){
		// A non-empty SIM serial counts as connected without querying Wi-Fi, so a device with a
		// SIM but Wi-Fi off returns false.
		if(string.IsNullOrEmpty (getICCID()) == false){
			return false;
		}
        // Without a SIM serial, only an empty or null MAC address reports Wi-Fi as not found.
        string MacAddress = getMacAddress ();
        Debug.Log ("getMacAddress : {0}",MacAddress);
        return string.IsNullOrEmpty (MacAddress);
    }
public Dictionary<string,object> JoinParameter(Dictionary<string, object> args){
	// ToDictionary throws ArgumentException if args shares a key with the device parameters. Those
	// parameters are empty when USE_GARRIREX_IXDARIO is off.
	return args.Concat (IXDARIOParameter()).ToDictionary (pair => pair.Key, pair => pair.Value);
}
	public Dictionary<string,object> LoginParameter(){
		Dictionary<string,object> args = new Dictionary<string, object> ();

		// The values are read from Account.Param at call time; locale and push_id_type are fixed
		// strings.
		args = new Dictionary <string, object>() {
			{"gameuser_id", (object)Account.Param.gameuser_id},
			{"password", (object)Account.Param.password},
			{"locale_iso639", (object)"jpn"},
			{"push_id", (object)PluginInterface.GetPushIDString()},
			{"push_id_type", "android"}
									};
		return JoinParameter(args);
	}

	private Dictionary<string,object> IXDARIOParameter(){
		Dictionary<string,object> args = new Dictionary<string, object> ();
        // When the setting is off, the empty dictionary is returned, so JoinParameter returns args
        // unchanged.
        if(LoaderSetting.instance.USE_GARRIREX_IXDARIO){
            // backup_id is ICCID plus IMSI when a SIM serial exists, otherwise MAC address plus
            // Android ID. The raw identifiers are also sent under keys named after their getters.
            args = new Dictionary <string, object>() {
                {"backup_id", (object)(string.IsNullOrEmpty(getICCID())? getMacAddress()+ getAndroidId() : getICCID() + getIMSI())},
                {"backup_id2", (object)SystemInfo.deviceUniqueIdentifier },
		{"getICCID()", (object)getICCID() },
		{"getIMSI()", (object)getIMSI() },
		{"getMacAddress()", (object)getMacAddress() },
		{"getIMEI()", (object)getIMEI() }
            };
            // The custom value replaces only backup_id, and only when the debug level is above
            // zero and the custom flag is set; backup_id2 and the raw keys keep their device
            // values.
            if(LoaderSetting.instance.Debug_LoadPrefab_Level >0 && LoaderSetting.instance.USE_IXDARIO_CUSTOM_BACKUP_ID){
                args["backup_id"] = (object)LoaderSetting.instance.IXDARIO_CUSTOM_BACKUP_ID;
                Debug.Log ("backup_id update ...{0}", args ["backup_id"]);
            }
        }

        return args;
	}

	/// return string of Mac Address.
	private string getMacAddress() {
		string macAddress = string.Empty;
		if(mWiFiManager == null){
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				mWiFiManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "wifi");
			}
		}
		// Connection info is queried on every call, so the address reflects the current
		// connection.
		macAddress = mWiFiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
		return macAddress;
	}

	private string getAndroidId(){
		// Reads the Android ID from Settings.Secure through the current activity's content
		// resolver.
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		return secure.CallStatic<string>("getString", contentResolver, "android_id");
	}

	/**
	 * ユーザー固有の IMEI 情報を取得します。
	 */
	private string getIMEI()
	{
		 // Each telephony getter creates a new Java object per call; unlike mWiFiManager, nothing
		 // is cached.
		 AndroidJavaObject TelephonyManager = new AndroidJavaObject("android.telephony.TelephonyManager");
		 return TelephonyManager.Call<string>("getDeviceId");
	}

	/**
	 * ユーザー固有の SIM ID (ICCID) を取得します。
	 */
	private string getICCID()
	{
		AndroidJavaObject TelephonyManager = new AndroidJavaObject("android.telephony.TelephonyManager");
		return TelephonyManager.Call<string>("getSimSerialNumber");
	}



	/**
	 * ユーザー固有の IMSI を取得します。
	 */
	private string getIMSI()
	{
		AndroidJavaObject TelephonyManager = new AndroidJavaObject("android.telephony.TelephonyManager");
		return TelephonyManager.Call<string>("getSubscriberId");
	}
}
