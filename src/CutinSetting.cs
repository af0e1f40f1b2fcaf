using System;
using UnityEngine;

/// <summary>
/// A cut-in: the prefab (resource) that slides from start_vec to the centre in speed seconds,
/// stays time seconds and leaves to end_vec.
/// </summary>
[Serializable]
public class CutinSetting : ISetting
{
	public string resource	{ get ; set ; }
	public Vector3 start_vec	{ get ; set ; }
	public Vector3 end_vec	{ get ; set ; }
	public float speed		{ get ; set ; }
	public float time		{ get ; set ; }
}
