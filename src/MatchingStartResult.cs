/*
 * Serializable ISetting type with no fields, used as the loader's result type argument.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MatchingStartResult : ISetting
{
}
