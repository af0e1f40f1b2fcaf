using System;

/// <summary>
/// The reply envelope of every server call (result, result_code, data_status, data and the
/// session), and the account that Account keeps on the device (app_id, gameuser_id, password).
/// </summary>
[Serializable]
public class LoginCheckparams : ISetting
{
	public string result { get; set; }
	public int result_code { get; set; }
	public int data_status { get; set; }
	/// <summary>The JSON text of the reply's rows.</summary>
	public string data { get; set; }

	public string session_key { get; set; }
	public string session_id { get; set; }
	public string session_id2 { get; set; }

	public string app_id { get; set; }
	public string gameuser_id { get; set; }
	public string password { get; set; }
	public string result_info { get; set; }
	public bool tutorial_state { get; set; }

	public string getData
	{
		get { return data; }
	}

	public override string ToString()
	{
		return string.Format("result={0}, result_code={1}, data_status={2}, app_id={3}, gameuser_id={4}, result_info={5}, tutorial_state={6}", result, result_code, data_status, app_id, gameuser_id, result_info, tutorial_state);
	}
}
