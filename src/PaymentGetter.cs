/*
 * Setting getter typed to PaymentResult that adds nothing to its base.
 */
using UnityEngine;

using LitJson;

public class PaymentGetter : ISettingGetter<PaymentResult> {}
