/*
 * Packet codec between byte data and strings, with an option parameter.
 */
using UnityEngine;

public interface IWSNLibPacketDataFormat {
	string parse(byte[] byteData, object optionParam);
	byte[] encode(string message, object optionParam);
}
