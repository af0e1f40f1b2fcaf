/*
 * Shows a named cut-in. View looks up its setting, and GetInstance creates the prefab under the
 * "CutinLayer" object at the start position and adds a new controller to it. CallCutin then runs
 * CutinAction on that controller. The coroutine pauses characters, tweens the object to the
 * origin, holds it, tweens it to the end position, then destroys it and raises the pause event
 * again.
 */
using UnityEngine;
using System.Collections;
using System;

public class CutinController : MonoBehaviour
{
	public static void View (string cutin_name)
	{
		// The literal "nothing" means no cut-in, and a null setting from the loader also ends the
		// call without doing anything.
		if (cutin_name == null || cutin_name.Equals ("nothing"))
			return;

		CutinSetting cutinsetting = ILoadJsonUserDefault<CutinSetting>.GetInstance ().Get (cutin_name);

		if (cutinsetting == null)
			return;

		CutinController cutinController = CutinController.GetInstance (cutinsetting);

		cutinController.CallCutin (cutinsetting);
	}

	static CutinController GetInstance (CutinSetting cutinsetting)
	{
		GameObject preftab = new FactoryPrefabFromAssetBundle ().load<GameObject> (LoaderSetting.cutin_asset, cutinsetting.resource);

		GameObject myTest002 = FactoryPrefab.Create (preftab, GameObject.Find ("CutinLayer"));
		myTest002.transform.position = cutinsetting.start_vec;
		CutinController cutininstance = myTest002.AddComponent<CutinController> ();

		return cutininstance;
	}

	private void CallCutin (CutinSetting cutinsetting)
	{
		// Started by name on the new object's component, so the coroutine ends when that object is
		// destroyed.
		StartCoroutine ("CutinAction", cutinsetting);
	}

	IEnumerator CutinAction (CutinSetting cutinsetting)
	{
		APEvent_QuestMainMenu.Event_Character_Pause ();

		iTween.MoveTo (this.gameObject, Vector3.zero, cutinsetting.speed);

		// Each tween lasts speed seconds, so the object stays on screen for speed + time + speed;
		// for example, speed 0.5 and time 2 give 3 seconds.
		yield return new WaitForSeconds (cutinsetting.speed);
		yield return new WaitForSeconds (cutinsetting.time);
		iTween.MoveTo (this.gameObject, cutinsetting.end_vec, cutinsetting.speed);
		yield return new WaitForSeconds (cutinsetting.speed);

		UnityEngine.GameObject.Destroy (this.gameObject);

		APEvent_QuestMainMenu.Event_Character_Pause ();
		
		yield break;
	}
}
