using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


/// <summary>
/// Set path.
/// </summary>
public class SetPath : MonoBehaviour
{
	public static Dictionary<string , GameObject> objects = new Dictionary<string , GameObject > ();
	public string path;

	/// <summary>
	/// The first object to register a path keeps it while it exists; later objects with the same path are ignored.
	/// </summary>
	void Start ()
	{
		//ちょっと重めの処理だがゲームスタートだから
		path = LoadUri.getUriName (transform);
		if (!objects.ContainsKey (path) || objects [path] == null) {
			objects [path] = gameObject;
		}
	}
}
