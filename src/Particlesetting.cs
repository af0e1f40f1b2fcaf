using System;

/// <summary>
/// A row of LoadJsons_Particlesetting.
/// </summary>
[Serializable]
public class Particlesetting : ISetting
{
}
