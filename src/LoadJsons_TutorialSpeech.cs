/// <summary>
/// The texts of the tutorial window, from the local master Json/LoadJsons_TutorialSpeech.txt.
/// </summary>
public class LoadJsons_TutorialSpeech : ILoadJsonUserDefault<TutorialSpeech>
{
	/// <summary>The text of a step, or null when the master has none.</summary>
	public static TutorialSpeech getSpeech(string step)
	{
		var loader = GetInstance();
		TutorialSpeech speech = null;
		if (loader != null && step != null) {
			loader.GetAll().TryGetValue(step, out speech);
		}
		return speech;
	}
}
