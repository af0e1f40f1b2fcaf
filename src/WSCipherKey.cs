using System;

/// <summary>
/// A key of the room connection's cipher. keyValue is the number (the 32-bit Diffie-Hellman
/// values), keyString its lowercase hex text as sent in the key exchange, and keyByte the key
/// widened to bitSize bits: the number's big-endian bytes repeated until the size is filled.
/// </summary>
public class WSCipherKey {
	public ulong keyValue { get; private set; }
	public byte[] keyByte { get; private set; }
	public string keyString {
		get { return keyValue.ToString("x"); }
	}

	public WSCipherKey(ulong value, int bitSize) {
		keyValue = value;
		byte[] block = BitConverter.GetBytes(value);
		if(BitConverter.IsLittleEndian) {
			Array.Reverse(block);
		}
		if(value <= uint.MaxValue) {
			block = new byte[] { block[4], block[5], block[6], block[7] };
		}
		keyByte = widen(block, bitSize);
	}

	public WSCipherKey(string keyString, int bitSize) : this(Convert.ToUInt64(keyString, 16), bitSize) {
	}

	public WSCipherKey(byte[] bytes, int bitSize) {
		ulong value = 0;
		for(int i = 0; i < bytes.Length && i < 8; i++) {
			value = (value << 8) | bytes[i];
		}
		keyValue = value;
		keyByte = widen(bytes, bitSize);
	}

	static byte[] widen(byte[] block, int bitSize) {
		int size = (bitSize + 7) / 8;
		byte[] result = new byte[size];
		if(block.Length == 0) {
			return result;
		}
		if(size < block.Length) {
			// Narrower than the number: its low-order bytes.
			Array.Copy(block, block.Length - size, result, 0, size);
			return result;
		}
		for(int i = 0; i < size; i++) {
			result[i] = block[i % block.Length];
		}
		return result;
	}
}
