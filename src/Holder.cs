/*
 * Component that holds one GameObject reference and a dictionary of values keyed by Keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class Holder : MonoBehaviour {
	public enum Keys {
		Default,
		OpenURL,
	};

	public GameObject go;
	public Dictionary<Keys, object> entries;
}
