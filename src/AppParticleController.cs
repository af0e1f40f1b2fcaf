using UnityEngine;
using System.Collections;

/// <summary>
/// One effect made by EffectControlSystem: holds the loaded effect prefab as a child. A one-shot
/// effect ends when its longest particle system has run; removing this component removes the
/// whole effect.
/// </summary>
public class AppParticleController : MonoBehaviour
{
	public GameObject mOwner;
	public string mEftName;
	public bool mIsInfinite;
	/// <summary>When set, the effect slows down with the battle's hit slow.</summary>
	public bool EnableHitSlow = true;

	public IEnumerator Load(string bundle, string path)
	{
		var loader = new FactoryAssetFromAssetBundle<GameObject>();
		yield return StartCoroutine(loader.loadAsync(bundle, path, true, false));
		GameObject eft = loader.LoadAsyncResult;
		if (eft == null)
		{
			yield break;
		}
		eft.name = path;
		FactoryPrefab.Initialize(eft, gameObject);

		if (!mIsInfinite)
		{
			// Without (one-shot) particles the effect stays with its owner until removed.
			float life = 0f;
			foreach (ParticleSystem ps in eft.GetComponentsInChildren<ParticleSystem>())
			{
				if (ps.loop) { continue; }
				life = Mathf.Max(life, ps.startDelay + ps.duration + ps.startLifetime);
			}
			if (life > 0f)
			{
				Destroy(gameObject, life);
			}
		}
	}

	void Update()
	{
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		float speed = (EnableHitSlow && battle != null) ? battle.getHitSlowRate() : 1f;
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.playbackSpeed = speed;
		}
	}

	void OnDestroy()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}
