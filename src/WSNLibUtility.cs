/// <summary>
/// Number helpers of the room connection's key exchange.
/// </summary>
public static class WSNLibUtility {
	/// <summary>
	/// (baseValue ^ exponent) mod modulus by square-and-multiply, without overflow for any 64-bit
	/// modulus.
	/// </summary>
	public static ulong powmodEx(ulong baseValue, ulong exponent, ulong modulus) {
		if(modulus == 1) {
			return 0;
		}
		ulong result = 1;
		baseValue %= modulus;
		while(exponent > 0) {
			if((exponent & 1) != 0) {
				result = mulmod(result, baseValue, modulus);
			}
			baseValue = mulmod(baseValue, baseValue, modulus);
			exponent >>= 1;
		}
		return result;
	}

	static ulong mulmod(ulong a, ulong b, ulong modulus) {
		ulong result = 0;
		a %= modulus;
		while(b > 0) {
			if((b & 1) != 0) {
				result = addmod(result, a, modulus);
			}
			a = addmod(a, a, modulus);
			b >>= 1;
		}
		return result;
	}

	// a and b are below modulus.
	static ulong addmod(ulong a, ulong b, ulong modulus) {
		return (a >= modulus - b) ? a - (modulus - b) : a + b;
	}
}
