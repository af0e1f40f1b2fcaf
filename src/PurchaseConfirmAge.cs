/*
 * Purchase age-confirmation location; it declares no members beyond LocationDefault.
 */
using UnityEngine;

public class PurchaseConfirmAge : LocationDefault<PurchaseConfirmAge> {
    
}
