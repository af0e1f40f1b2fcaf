/*
 * Asks the UIGrid on the same object to reposition every intervaltime seconds, starting one frame
 * after Awake, while the grid exists and loop.Next() allows, then removes this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NGUIのUIGridの不定期更新
/// </summary>
public class NGUIUtil_UIGridRespositionNow : MonoBehaviour {

	UIGrid hundle;

	public float intervaltime = 0.1f;

	void Awake () {
		hundle = this.gameObject.GetComponent<UIGrid>();

		StartCoroutine(OnChange());
	}

	IEnumerator OnChange () {
		yield return true;

		var loop = new TryLoop(999)
			.setMethod(() => {
				return true;
			});

		while (hundle != null && loop.Next()) {
			hundle.repositionNow = true;

			yield return new WaitForSeconds(intervaltime);
		}
		OnDestroy();
		yield break;
	}

	void OnDestroy () {
		Destroy(this);
	}
}
