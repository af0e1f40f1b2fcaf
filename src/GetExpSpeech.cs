using System;

/// <summary>
/// A line of the experience-gain speech table, loaded with the card masters; no screen reads a
/// column of it yet.
/// </summary>
[Serializable]
public class GetExpSpeech : ISetting
{
}
