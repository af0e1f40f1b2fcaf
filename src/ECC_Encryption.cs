/*
 * Both methods pass src_bytes to PackUtility.cryptDataFromKey with the key and fixed arguments 0
 * and 100. The first flag selects encrypt or decrypt, and each returns the same array reference it
 * received.
 */
using UnityEngine;

public class ECC_Encryption : MonoBehaviour
{
  public static byte[] Encryption(byte[] src_bytes, string key)
  {
    PackUtility.cryptDataFromKey(true, src_bytes, 0, 100, key, false);
    return src_bytes;
  }

  public static byte[] Decryption(byte[] src_bytes, string key)
  {
    PackUtility.cryptDataFromKey(false, src_bytes, 0, 100, key, false);
    return src_bytes;
  }
}
