/*
 * Battle-scene location that keeps a whitelist of asset bundles spared when assets are unloaded.
 * AutoComponentPostAction queues a loading step that only logs, then runs the base setup.
 * LoadNewWave advances the step loader at once and invokes the action after the given number of
 * seconds through a Timer on this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMainMenu : LocationDefault<QuestMainMenu> {
	IBattleTurnController	controller_turn	= null;
	IActionTelop			controller_telop= null;
	public IBattleStageParams stage = null;

	// 残すWhiteList
	public List<string> assetbundle_dontUnload_whitelist = new List<string>
		{
			{"Effect_Default"},
			{"SE_Default"},
			{"Quest_Default"}
		};

	public void UnloadAssets()
	{
		// Only bundles in the whitelist are kept.
		AssetBundleDLFromXML.UnloadWhitelisit(assetbundle_dontUnload_whitelist.ToArray(), false, false);
	}

	public override void AutoComponentPostAction()
	{
		QueboxCollection.Que_isLoading.Add(new QueEntity_Default(()=>{
			Debug.Log("[delegete] AwakeScene step2...{0}",this.name);			
		}));
		base.AutoComponentPostAction();
	}
	
	public void changeBattleTurning(System.Action action)
	{
		Debug.Log("call! ...changeBattleTurning");
	}
	public static void ScreenAlpha(float set)
	{
	}
	//	QuestMainMenu固有メソッド
	public void LoadNewWave(System.Action action,float time)
	{
		StepLoaderController.instance.Next();
		gameObject.AddComponent<Timer>().WaitForCallback(time,action);
	}
}
