using System;

/// <summary>
/// The overlay a server call shows while it runs (added by ILoadJsonUserNlib.setLoadingDialog):
/// loads LoadingOfNetwork for the loader and lets it check, after LOADING_DIALOG_TIME, whether the
/// call is done (then it goes) or its dialog must show.
/// </summary>
public class LLState_LoadingOfNetwork : LLState_Base<LoadingOfNetwork>
{
	public LLState_LoadingOfNetwork(Type from, LoadingOfNetwork.dialogType type, ILoadStreamUser loader)
	{
		callback += () => {
			var location = location_hundler as LoadingOfNetwork;
			location.fromtype = from;
			location.loader = loader;
			location.result_action = LoadingOfNetwork.result_action_stack[type];
			location.Invoke("LateAccess", LoaderSetting.instance.LOADING_DIALOG_TIME);
		};
	}

	public override void Close()
	{
		var location = location_hundler as LoadingOfNetwork;
		if (location != null) {
			location.Close();
		}
		base.Close();
	}
}
