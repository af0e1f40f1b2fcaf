/*
 * Declares an IParam subclass that adds no members.
 */
using UnityEngine;

public class HitpointGauge : IParam
{
}
