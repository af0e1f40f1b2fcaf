/*
 * Performs Diffie–Hellman key agreement over 32-bit values and symmetric encryption with the
 * agreed key. Construct it with a private key and an encrypt IV, then call generateKeys with the
 * peer's public key and the values g and p to derive DHPublicKey and cipherKey. Only after that
 * can encrypt, which uses encryptIV, or decrypt, which uses a caller-supplied IV, be called.
 * Decrypt hands the decrypted stream to the onDecrypt handler to read. cipherMethod must be a key
 * of cipherConfigList, or every lookup throws KeyNotFoundException.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

public class WSCipher {

	public const ulong PRIVATE_KEY_MIN = 1;
	/// <summary>
	/// The maximum fits in a uint, so the uint cast in the constructor keeps generated private keys
	/// intact.
	/// </summary>
	public const ulong PRIVATE_KEY_MAX = 0xffffffff;
	public const ulong IV_MIN = 1;
	public const ulong IV_MAX = 0xffffffff;

	public delegate byte[] DecryptEvent ( BinaryReader bs, object optionParam );
	/// <summary>
	/// Decrypt returns null when nothing is subscribed.
	/// </summary>
	public event DecryptEvent onDecrypt;

	//openssl エイリアスと、使用アルゴリズムの紐づけ
	public static Dictionary<string, WSCipherConfig> cipherConfigList = new Dictionary<string, WSCipherConfig>{
		{"AES-128-CBC", 	new WSCipherConfig("AES", 128, CipherMode.CBC)},
		{"AES-128-ECB", 	new WSCipherConfig("AES", 128, CipherMode.ECB)},
		{"AES-192-CBC", 	new WSCipherConfig("AES", 192, CipherMode.CBC)},
		{"AES-192-ECB", 	new WSCipherConfig("AES", 192, CipherMode.ECB)},
		{"AES-256-CBC", 	new WSCipherConfig("AES", 256, CipherMode.CBC)},
		{"AES-256-ECB", 	new WSCipherConfig("AES", 256, CipherMode.ECB)},
		{"DES-CBC",     	new WSCipherConfig("DES", 64, CipherMode.CBC)},
		{"DES-CFB",     	new WSCipherConfig("DES", 64, CipherMode.OFB)},
		{"DES-ECB",     	new WSCipherConfig("DES", 64, CipherMode.ECB)},
		{"DES-OFB",     	new WSCipherConfig("DES", 64, CipherMode.OFB)},
		{"DES-EDE-CBC", 	new WSCipherConfig("3DES", 128, CipherMode.CBC)},
		{"DES-EDE-CFB", 	new WSCipherConfig("3DES", 128, CipherMode.CBC)},
		{"DES-EDE-OFB", 	new WSCipherConfig("3DES", 128, CipherMode.CBC)},
		{"DES-EDE3-CBC", 	new WSCipherConfig("3DES", 192, CipherMode.CBC)},
		{"DES-EDE3-CFB", 	new WSCipherConfig("3DES", 192, CipherMode.CBC)},
		{"DES-EDE3-OFB", 	new WSCipherConfig("3DES", 192, CipherMode.CBC)},
		{"RC2-40-CBC", 		new WSCipherConfig("RC2", 40, CipherMode.CBC)},
		{"RC2-64-CBC", 		new WSCipherConfig("RC2", 64, CipherMode.CBC)}
	};

	//使用する暗号化アルゴリズム名
	private string cipherMethod;

	//ブロードキャストキー
	public WSCipherKey otherDHPublicKey;
	/// <summary>
	/// Derived in generateKeys from g, p and the private key.
	/// </summary>
	public WSCipherKey DHPublicKey;

	//自キー
	public WSCipherKey DHPrivateKey;

	//共通鍵
	public WSCipherKey cipherKey;

	//復号化初期化ベクトル
	public WSCipherKey decryptIV;
	
	//暗号化初期化ベクトル
	public WSCipherKey encryptIV;

	//素数情報
	public Hashtable primeNumber;

	/// <summary>
	/// Defaults to AES-256-CBC.
	/// </summary>
	public WSCipher( ulong DHPrivateKey, byte[] IV ) : this("AES-256-CBC", DHPrivateKey, IV) {
	}

	public WSCipher( string cipherMethod, ulong DHPrivateKey, byte[] IV ){
		this.cipherMethod = cipherMethod;
		this.DHPrivateKey = new WSCipherKey( (uint)DHPrivateKey, 32 );
		// The IV length is given in bits, so a 16-byte IV becomes 128.
		this.encryptIV = new WSCipherKey( IV, IV.Length * 8 );
	}

	public static ulong generatePrivateKey(){

		//暗号論的乱数で作成する
		ulong key = generateRandomValue(PRIVATE_KEY_MIN, PRIVATE_KEY_MAX);

		return key;
	}

	public static byte[] generateCipherIV( string method ){

		KeySizes[] keySizeList = getLegalBlockSizes( method );
		// The first entry's MaxSize is used as the IV length in bits, which is 128 for AES.
		int ivSize = keySizeList[0].MaxSize;

		//暗号論的乱数で作成する
		WSCipherKey cipherIV = new WSCipherKey( (uint)generateRandomValue(IV_MIN, IV_MAX), ivSize );

		return cipherIV.keyByte;

	}

	//min以上max以下の乱数
	private static ulong generateRandomValue( ulong min, ulong max ){
		byte[] buffer = new byte[4];
		using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
			rng.GetBytes(buffer);
		}
		// Inclusive range: for min 1 and max 0xffffffff, range is 0xffffffff.
		ulong range = max - min + 1;
		// Reduces a random 32-bit value into range. A raw value of 5 gives 6, and a raw value of
		// 0xffffffff wraps to 0 and gives 1.
		return min + (ulong)BitConverter.ToUInt32(buffer, 0) % range;
	}

	public void generateKeys( string otherPublicKey, ulong pnG, ulong pnP ){
		// The peer key is parsed from a string as a 32-bit value.
		this.otherDHPublicKey = new WSCipherKey( otherPublicKey, 32 );

		WSCipherConfig cipherInfo = cipherConfigList[this.cipherMethod];

		this.primeNumber = new Hashtable();
		this.primeNumber["g"] = pnG;
		this.primeNumber["p"] = pnP;

		//乱数による自キー(公開鍵)の生成 spublicKey=(g^sprivateKey)%p
		this.DHPublicKey = new WSCipherKey( (uint)WSNLibUtility.powmodEx(pnG, DHPrivateKey.keyValue, pnP), 32 );

		//共通鍵の生成 secretkey=(otherpublicKey^sprivateKey)%p
		this.cipherKey = new WSCipherKey( (uint)WSNLibUtility.powmodEx(otherDHPublicKey.keyValue, DHPrivateKey.keyValue, pnP), cipherInfo.cipherKeySize);

	}

	public static SymmetricAlgorithm createCipherAlgorithm( string cipherAlgorithm ){

		// Names not listed fall back to AES.
		switch (cipherAlgorithm) {
			case "AES": 
				return (SymmetricAlgorithm)new AesManaged();
			case "DES":
				return (SymmetricAlgorithm)new DESCryptoServiceProvider();
			case "3DES":
				return (SymmetricAlgorithm)new TripleDESCryptoServiceProvider();
			case "RC2":
				return (SymmetricAlgorithm)new RC2CryptoServiceProvider();
			default:
				return (SymmetricAlgorithm)new AesManaged();
		}
	}

	public byte[] encrypt( byte[] data ){
		
		WSCipherConfig cipherInfo = cipherConfigList[this.cipherMethod];

		using (SymmetricAlgorithm sa = createCipherAlgorithm( cipherInfo.cipherAlgorithm ) ) {

			//															共通鍵					 								//初期化ベクトル
			ICryptoTransform ict = sa.CreateEncryptor(this.cipherKey.keyByte,this.encryptIV.keyByte);

			using(MemoryStream ms = new MemoryStream())
			using(CryptoStream cs = new CryptoStream(ms, ict, CryptoStreamMode.Write)){
				// Disposing the writer closes the CryptoStream, which writes the final padded
				// block before ms.ToArray reads the buffer.
				using(BinaryWriter bw = new BinaryWriter(cs)){
					bw.Write( data );
				}
				return ms.ToArray();
			}
		}
	}

	//暗号解くデータ、初期化ベクトル
	public byte[] decrypt( byte[] encrypted, byte[] IV ){

		WSCipherConfig cipherInfo = cipherConfigList[this.cipherMethod];

		using (SymmetricAlgorithm sa = createCipherAlgorithm( cipherInfo.cipherAlgorithm ) ) {
			// Uses the IV argument, not the decryptIV field.
			ICryptoTransform ict = sa.CreateDecryptor( this.cipherKey.keyByte, IV );
			
			using(MemoryStream ms = new MemoryStream(encrypted))
			using(CryptoStream cs = new CryptoStream(ms, ict, CryptoStreamMode.Read))
			using(BinaryReader bs = new BinaryReader(cs)){

				byte[] decrypted;

				if(onDecrypt != null){
					// The handler must finish reading inside this call, because the streams are
					// disposed right after it returns.
					decrypted = onDecrypt( bs, this );
					return decrypted;
				}
				
				return null;
			}
		}
	}

	//暗号強度
	public static KeySizes[] getLegalBlockSizes( string cipherMethod ){
		WSCipherConfig cipherInfo = cipherConfigList[cipherMethod];

		using (SymmetricAlgorithm sa = createCipherAlgorithm(cipherInfo.cipherAlgorithm)) {
			// The sizes come from a temporary algorithm object created only for this query.
			return sa.LegalBlockSizes;				
		}
	}
}

/// <summary>
/// Holds an algorithm name, a key size in bits and a cipher mode for one entry of cipherConfigList.
/// </summary>
public class WSCipherConfig {

	public string cipherAlgorithm { get; set; }
	public CipherMode cipherMode  { get; set; }
	public int cipherKeySize { get; set; }

	public WSCipherConfig(){
	}

	public WSCipherConfig( string cipherAlgorithm, int cipherKeySize, CipherMode cipherMode ){
		this.cipherAlgorithm = cipherAlgorithm;
		this.cipherMode = cipherMode;
		this.cipherKeySize  = cipherKeySize;
	}
}
