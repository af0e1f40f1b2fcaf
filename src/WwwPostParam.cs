/*
 * One key/value pair whose public fields Unity serializes.
 */
using UnityEngine;


#pragma warning disable 0649


[System.Serializable]
public class WwwPostParam
{
	
	[SerializeField]
	public string Key;
	[SerializeField]
	public string Value;
	
	
	
}
