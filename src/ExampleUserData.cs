/*
 * Save record used by Example1, holding counters, a position and a name.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;

public class ExampleUserData : ISavedata
{
	public int readcount;
	public int storecount;
	public Vector3 position;
	public string name;
}
