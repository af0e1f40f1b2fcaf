using System;
using System.IO;
using System.Text;

/// <summary>
/// The binary framing of a serialized message on the room connection.
/// Plain:    [0][int32 length][UTF-8 text].
/// Ciphered: [1][byte IV length][IV][ciphertext], where the ciphertext (the sender's cipher key and
/// IV) holds [int32 length][UTF-8 text].
/// </summary>
public class WSNLibPacketData : IWSNLibPacketDataFormat {
	const byte PLAIN = 0;
	const byte CIPHERED = 1;

	/// <summary>optionParam is the connection's WSCipher, or null to send in plain.</summary>
	public byte[] encode(string message, object optionParam) {
		return encodeMessage(message, optionParam as WSCipher);
	}

	public string parse(byte[] byteData, object optionParam) {
		return parseByteData(byteData, optionParam as WSCipher);
	}

	public byte[] encodeMessage(string message, WSCipher cipher) {
		byte[] payload = lengthPrefixed(Encoding.UTF8.GetBytes(message ?? string.Empty));
		using(MemoryStream ms = new MemoryStream())
		using(BinaryWriter bw = new BinaryWriter(ms)) {
			if(cipher == null) {
				bw.Write(PLAIN);
				bw.Write(payload);
			} else {
				byte[] iv = cipher.encryptIV.keyByte;
				bw.Write(CIPHERED);
				bw.Write((byte)iv.Length);
				bw.Write(iv);
				bw.Write(cipher.encrypt(payload));
			}
			bw.Flush();
			return ms.ToArray();
		}
	}

	/// <summary>Null when the packet cannot be read (a ciphered packet without a cipher, a broken frame).</summary>
	public string parseByteData(byte[] byteData, WSCipher cipher) {
		if(byteData == null || byteData.Length < 1) {
			return null;
		}
		try {
			using(MemoryStream ms = new MemoryStream(byteData))
			using(BinaryReader br = new BinaryReader(ms)) {
				byte kind = br.ReadByte();
				byte[] text;
				if(kind == PLAIN) {
					text = readPayload(br, null);
				} else if(kind == CIPHERED && cipher != null) {
					byte[] iv = br.ReadBytes(br.ReadByte());
					byte[] encrypted = br.ReadBytes(byteData.Length - (int)ms.Position);
					cipher.onDecrypt -= readPayload;
					cipher.onDecrypt += readPayload;
					text = cipher.decrypt(encrypted, iv);
				} else {
					return null;
				}
				return text == null ? null : Encoding.UTF8.GetString(text);
			}
		}
		catch(Exception) {
			return null;
		}
	}

	static byte[] lengthPrefixed(byte[] text) {
		byte[] payload = new byte[4 + text.Length];
		BitConverter.GetBytes(text.Length).CopyTo(payload, 0);
		if(!BitConverter.IsLittleEndian) {
			Array.Reverse(payload, 0, 4);
		}
		text.CopyTo(payload, 4);
		return payload;
	}

	// The decrypt callback of WSCipher, and the plain reader: [int32 length][text].
	static byte[] readPayload(BinaryReader bs, object optionParam) {
		int length = bs.ReadInt32();
		byte[] text = bs.ReadBytes(length);
		if(text.Length != length) {
			throw new EndOfStreamException();
		}
		return text;
	}
}
