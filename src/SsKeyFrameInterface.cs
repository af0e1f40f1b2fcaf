/*
 * Key frame contract: value type, frame time, boxed value, curve, and value comparison.
 */
using UnityEngine;
using System;

public interface SsKeyFrameInterface
{
	SsKeyValueType ValueType { get; set; }
	int Time { get; set; }
	object ObjectValue { get; set; }
	SsCurveParams Curve { get; set; }

	bool EqualsValue(SsKeyFrameInterface rhs);
}
