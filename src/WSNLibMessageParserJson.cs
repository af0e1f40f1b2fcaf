using LitJson;

/// <summary>
/// Reads and writes message bodies as JSON. A body that cannot be read gives the type's default
/// (null for classes), which is what the callers check for.
/// </summary>
public class WSNLibMessageParserJson : IWSNLibMessageParser {
	public string serialize<TData>(TData data) {
		return JsonMapper.ToJson(data);
	}

	public TData deserialize<TData>(string msg) {
		if(string.IsNullOrEmpty(msg)) {
			return default(TData);
		}
		try {
			return JsonMapper.ToObject<TData>(msg);
		}
		catch(System.Exception) {
			return default(TData);
		}
	}
}
