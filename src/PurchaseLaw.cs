/*
 * Purchase law location; it declares no members beyond LocationDefault.
 */
using UnityEngine;

public class PurchaseLaw : LocationDefault<PurchaseLaw> {
    
}
