using System;

/// <summary>
/// One text of the tutorial window (Json/LoadJsons_TutorialSpeech.txt). index names the step it
/// belongs to: a TutorialWindowController.eTutorialDrawStep in the naming and lobby tutorials, an
/// Account.eTutorialStep in the battle. text may hold {0} for the step's sub text; onepoint is the
/// short hint shown with it.
/// </summary>
[Serializable]
public class TutorialSpeech : ISetting
{
	public string text { get; set; }
	public string onepoint { get; set; }
}
