/*
 * Reversible byte scrambling keyed by a text string. crypt XORs each byte with a fixed byte, and
 * optionally with a 16-bit shift-register stream, then mixes bytes with others at tap offsets;
 * decryption runs these steps in reverse order. cryptXOR applies a xorshift-style stream. The key
 * functions hash the string to pick a KeyData entry and seed the streams. Data must be reversed
 * with the same key, method and options it was encrypted with.
 */
using System;
using System.IO;
public class PackUtility
{
	//絶対に変更されないと保証できる情報だけ入れておく
	public class KeyData{
		public int[]    _taps;
		public int      _round;
		public byte     _xor;

		public KeyData( int[] taps , int round , byte xor ){
			_taps = taps;
			_round = round;
			_xor = xor;
		}
	}
	/// <summary>
	/// Entries are picked by hash modulo the array length, so changing, reordering or resizing them
	/// alters the result for keys already used on stored data.
	/// </summary>
	public static readonly KeyData[]	c_cryptList
		= new KeyData[]{
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
			new KeyData( new int[]{ 1, 2, 3, 4 }	, 1 , 0 ),
		};
	
	public static void crypt(
		bool encrypt ,
		byte[] bytesData ,
		int startIndex , int dataSize ,
		int[] tapOrg , int roundCount , byte baseXOR
		, bool enableCryptEx = false , int exKey = 0
	)
	{
		int[]	tap;
		if( encrypt ){
			//暗号化の時
			tap = tapOrg;
		}else{
			//変換の時
			tap = (int[])tapOrg.Clone();
			Array.Reverse( tap );
		}
		
		if( encrypt ){
			if( enableCryptEx ){
				int	key = exKey;
				for( int i = 0 ; (i < dataSize) ; i++ ){
					bytesData[startIndex + i] ^= baseXOR;

					//キーをさらに暗号化
					int newBit = 
						((key & 1)>>0)
						^ ((key & 4)>>2)
						^ ((key & 8)>>3)
						^ ((key & 0x20)>>5)
						;
					// The register shifts right with the XOR of bits 0, 2, 3 and 5 entering at bit
					// 15, and its new low byte is XORed into the data.
					key = (key >> 1) | (newBit << 15);
					key &= 0xFFFF;

					bytesData[startIndex + i] ^= (byte)(key & 0xFF);
				}
			}else{
				for( int i = 0 ; (i < dataSize) ; i++ ){
					bytesData[startIndex + i] ^= baseXOR;
				}
			}
		}
		
		// Each step replaces byte t = n - 1 (wrapping) with itself XOR the bytes at n + tap,
		// leaving all others untouched, so repeating the step undoes it. For example, with
		// dataSize 5 and taps {1, 2}, the step at n = 0 does byte 4 ^= byte 1 ^ byte 2, then n
		// wraps to 4 and byte 3 ^= byte 0 ^ byte 1.
		int		loopCount = dataSize * roundCount;
		// Encryption walks n down from 0, and because dataSize * round is a whole number of laps,
		// its last step uses n = 1. Decryption starts at 1 and walks up, undoing the steps from
		// last to first.
		int		n = encrypt ? 0 : 1;
		for( int loopIndex = 0 ; (loopIndex < loopCount) ; loopIndex++ ){
			int		t = (n + dataSize - 1) % dataSize;
			byte	xor = bytesData[startIndex + t];
			foreach( int tapIndex in tap ){
				int		a = (n + tapIndex) % dataSize;
				// A tap landing on t is skipped, because XORing the byte with itself would zero it
				// and make the step irreversible.
				if( t != a ){
					xor ^= bytesData[startIndex + a];
				}
			}
			bytesData[startIndex + t] = xor;
			
			if( encrypt ){
				--n;
				if( 0 > n )	n = dataSize-1;	//アンダーフローしたら末尾に
			}else{
				++n;
				if( dataSize <= n )	n = 0;	//オーバーフローしたら先頭に
			}
		}
		
		if( !encrypt ){
			if( enableCryptEx ){
				//暗号化と同じコードで元に戻る
				int	key = exKey;
				for( int i = 0 ; (i < dataSize) ; i++ ){
					//キーをさらに暗号化
					int newBit = 
						((key & 1)>>0)
						^ ((key & 4)>>2)
						^ ((key & 8)>>3)
						^ ((key & 0x20)>>5)
						;
					key = (key >> 1) | (newBit << 15);
					key &= 0xFFFF;

					bytesData[startIndex + i] ^= (byte)(key & 0xFF);

					bytesData[startIndex + i] ^= baseXOR;
				}
			}else{
				//復号も同じ代入演算子を使うのでこれでOK
				for( int i = 0 ; (i < dataSize) ; i++ ){
					bytesData[startIndex + i] ^= baseXOR;
				}
			}
		}
	}
	
	//XORSHIFT
	public static void cryptXOR( byte[] bytesData , int startIndex , int dataSize , uint baseValue  )
	{
		// Xorshift-style generator seeded with baseValue and three fixed state words; each step's
		// low byte is XORed into the data, so a second run with the same seed restores the bytes.
		uint	x = baseValue , y = 362436069, z = 521288629, w = 88675123;
		for( int i = 0 ; (i < dataSize) ; i++ ){
			uint	t;
			t = (x ^ (x << 11 )) & 0xFFFFFFFF;      // (1)
			x = y; y = z; z = w;                   // (2)
			w = ((w ^ (w >> 19)) ^ (t ^ (t >> 8))) & 0xFFFFFFFF;            // (3)
			bytesData[startIndex + i] ^= (byte)(w & 0xFF);
		}
	}
	public static void cryptXOR( MemoryStream memoryStream , int startIndex , int dataSize , uint baseValue  )
	{
		uint	x = baseValue , y = 362436069, z = 521288629, w = 88675123;
		// Works on a copy from ToArray and writes the whole buffer back from offset 0, leaving the
		// stream position at its end.
		byte[]	w_bytesData = memoryStream.ToArray();
		for( int i = 0 ; (i < dataSize) ; i++ ){
			uint	t;
			t = (x ^ (x << 11 )) & 0xFFFFFFFF;      // (1)
			x = y; y = z; z = w;                   // (2)
			w = ((w ^ (w >> 19)) ^ (t ^ (t >> 8))) & 0xFFFFFFFF;            // (3)
			w_bytesData[startIndex + i] ^= (byte)(w & 0xFF);
		}
		memoryStream.Seek( 0 , SeekOrigin.Begin );
		memoryStream.Write( w_bytesData , 0 , w_bytesData.Length );
	}

	public static void cryptXOR_Signed( byte[] bytesData , int startIndex , int dataSize , int baseValue  )
	{
		int		x = baseValue, y = 362436069, z = 521288629, w = 88675123;
		for( int i = 0 ; (i < dataSize) ; i++ ){
			// The masks keep values non-negative and emulate logical shifts, but they also drop
			// state bits, so this stream can differ from cryptXOR and must be reversed with this
			// same method.
			int	t=(x ^ (x << 11)) & 0x7FFFFFFF;
			x=y; y=z; z=w;
			w=(int)(((w ^ ((w>>19)&0x7FFFF)) ^ (t ^ ((t>>8)&0xFF))) & 0x7FFFFFFF);
			bytesData[startIndex+i]^=(byte)(w&0xFF);
		}
	}
	/// <summary>
	/// 32bit右循環シフト
	/// </summary>
	/// <param name="x">算出対象データ</param>
	/// <param name="n">移動bit数</param>
	/// <returns>結果データ</returns>
	public static UInt32 bitRotate_r( UInt32 x , int n )
	{
		UInt32	rbits = ((1u << n) - 1u);
		return ((x >> n) & 0xFFFFFFFF) | ((rbits & x)<<(32-n));
	}
	/// <summary>
	/// 32bit左循環シフト
	/// </summary>
	/// <param name="x">算出対象データ</param>
	/// <param name="n">移動bit数</param>
	/// <returns>結果データ</returns>
	public static UInt32 bitRotate_l( UInt32 x , int n )
	{
		UInt32	lbits = (0xFFFFFFFFu & (~((1u<<(32-n)) - 1u)));
		return ((x << n) & 0xFFFFFFFF) | ((lbits & x)>>(32-n));
	}

	public static int getIntHashFromText( string text )
	{
		UInt32	retInt = 0;
		int length = text.Length;
		for( int i = 0 ; ( i < length ) ; i++ ){
			// Each char is rotated right by i + 1 (mod 32) and summed, and the 0x7FFFFFFF mask
			// keeps the hash non-negative so it can index c_cryptList by modulo.
			retInt = (retInt + bitRotate_r( (UInt32)text[i] , ((int)i+1)&0x1F)) & 0x7FFFFFFF;
		}
		return (int)retInt;
	}

	/// <summary>
	/// Ints to.
	/// </summary>
	/// <param name="bytes">Bytes.</param>
	/// <param name="index">Index.</param>
	/// <param name="dataValue">Data value.</param>
	public static void setBytesFromInt_LE( byte[] bytes , int index , int dataValue )
	{
		bytes[index+0] = (byte)((dataValue>>0) & 0xFF);
		bytes[index+1] = (byte)((dataValue>>8) & 0xFF);
		bytes[index+2] = (byte)((dataValue>>16) & 0xFF);
		bytes[index+3] = (byte)((dataValue>>24) & 0xFF);
	}
	
	/// <summary>
	/// Reads the int value.
	/// </summary>
	/// <returns>The int value.</returns>
	/// <param name="data">Data.</param>
	/// <param name="index">Index.</param>
	public static int getIntFromBytes_LE ( byte[] data , int index ){
		return ((int)(data[index+3]) << 24) | ((int)(data[index+2]) << 16 ) | ((int)(data[index+1]) << 8) | ((int)(data[index+0]));
	}

	
	/// <summary>
	/// Gets the crypt key config from a hash.
	/// </summary>
	/// <returns>The crypt key config.</returns>
	/// <param name="intHash">Int hash.</param>
	public static KeyData getCryptKeyFromHash ( int intHash ) {
		return c_cryptList[intHash % c_cryptList.Length];
	}
	/// <summary>
	/// Cryps the data from key.
	/// </summary>
	/// <param name="encrypt">If set to <c>true</c> encrypt.</param>
	/// <param name="data">Data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <param name="endSize">End size.</param>
	/// <param name="key">Key.</param>
	/// <param name="enableCryptEx">If set to <c>true</c> enable crypt ex.</param>
	public static void cryptDataFromKey( bool encrypt , byte[] data , int startIndex , int endSize , string key , bool enableCryptEx = false ){
		int intHash = getIntHashFromText (key);
		KeyData keyData = getCryptKeyFromHash( intHash );

		// The last argument folds the hash's high half into 16 bits as the register key; for
		// example, 0x12345 gives (0x1 ^ 0x12345) & 0xFFFF = 0x2344.
		crypt(encrypt,
			data,
			startIndex, endSize,
			keyData._taps, keyData._round, keyData._xor
			, enableCryptEx , ((intHash>>16) ^ intHash) & 0xFFFF );
	}
	/// <summary>
	/// Cryps the block data from key.
	/// 大きなサイズのデータを分割して暗号化
	/// </summary>
	/// <param name="encrypt">If set to <c>true</c> encrypt.</param>
	/// <param name="data">Data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <param name="endSize">End size.</param>
	/// <param name="key">Key.</param>
	public static void cryptBlockDataFromKey( bool encrypt , byte[] data , int startIndex , int endSize , string key )
	{
		int dataSize = endSize;
		if( 0 >= dataSize ) return;		//nothing to do

		int intHash = getIntHashFromText (key);
		if( encrypt ){
			//暗号化の時はブロック化するのに前に事前XOR
			cryptXOR( data , startIndex , endSize , (uint)intHash );
		}
		// Blocks of 400 to 450 bytes start every dataSize / (20 to 26) bytes, but never closer
		// than blockSize, so blocks never overlap and the bytes between them get only the xorshift
		// XOR. For h = 357 and 20000 bytes, 400-byte blocks start every 1000 bytes; for 1000
		// bytes, nextSize is raised to 400 and the last block holds 200 bytes.
		int blockSize = (intHash % 51) + 400;
		int nextSize = dataSize / ((intHash%7) + 20);
		KeyData keyData = getCryptKeyFromHash( intHash );
		if( nextSize < blockSize ) nextSize = blockSize;

		int index = 0;
		while(true){
			int encSize = blockSize;
			if( ((index)+encSize) > dataSize ) encSize = dataSize - index;
			crypt(
				encrypt,
				data,
				startIndex + index, encSize,
				keyData._taps, keyData._round, keyData._xor
				, false , 0
			);
			
			index += nextSize;
			if( index >= dataSize ) break;
		}
		if( !encrypt ){
			//戻すときはブロック化を解除したらXOR
			cryptXOR( data , startIndex , endSize , (uint)intHash );
		}
	}
}
