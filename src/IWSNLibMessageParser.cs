/*
 * Converts message objects of any type to strings and back.
 */
using UnityEngine;

public interface IWSNLibMessageParser {
	string serialize<TData>(TData data);
	TData deserialize<TData>(string msg);
}
