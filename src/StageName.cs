using System;

/// <summary>
/// A row of LoadJsons_StageName.
/// </summary>
[Serializable]
public class StageName : ISetting
{
}
