/*
 * Material blend choice, Non or Mul; Num equals the member count, 2.
 */
using UnityEngine;

/// <summary>
/// materialの合成方法
/// </summary>
public enum SsMaterialColorBlendOperation
{
	Non = 0,

	Mul = 1,

	Num = 2,
}
