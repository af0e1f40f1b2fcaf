/*
 * Turns strings into a keyed encoded form and back: encode runs EncryptEcc.encode on the UTF-8
 * bytes with keyName as enc_key and returns Base64; decode reverses both steps. Null or empty
 * input logs keyName and returns an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class StringEncryption {
	public static string encode(string keyName,string data ){
		if (string.IsNullOrEmpty (data)) {
			Debug.Log("data is Null : {0}",keyName);
			return string.Empty;
		}
		
		EncryptEcc ec = new EncryptEcc ();
		ec.enc_key = keyName;
		ec.data = ec.encode( UTF8Encoding.UTF8.GetBytes(data) );
		return System.Convert.ToBase64String( ec.data);
	}
	public static string decode(string keyName,string data ){
		if (string.IsNullOrEmpty (data)) {
			Debug.Log("data is Null : {0}",keyName);
			return string.Empty;
		}

		EncryptEcc ec = new EncryptEcc ();
		ec.enc_key = keyName;
		// Convert.FromBase64String throws FormatException when the data is not valid Base64.
		ec.data = ec.decode( System.Convert.FromBase64String(data) );
		return new System.Text.UTF8Encoding ().GetString (ec.data);
	}

}
