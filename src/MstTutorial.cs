using System;

/// <summary>
/// One row of the tutorial master (Json/LoadJsons_MstTutorial.txt): its index is the ID of a
/// tutorial story sequence, in the order they play.
/// </summary>
[Serializable]
public class MstTutorial : ISetting
{
}
