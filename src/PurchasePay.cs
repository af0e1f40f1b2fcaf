/*
 * Empty location type; behaviour is inherited from LocationDefault keyed on PurchasePay.
 */
using UnityEngine;

public class PurchasePay : LocationDefault<PurchasePay>
{
}
