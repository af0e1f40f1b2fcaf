using UnityEngine;

/// <summary>
/// Development helper for checking resources; only its prefab descriptor is used by the game
/// (as the ExternalPrefab alias in a few files).
/// </summary>
public class ResourceTester : MonoBehaviour
{
	/// <summary>
	/// A prefab kept outside the scene (named by the alias only; no member is read).
	/// </summary>
	public class ExternalPrefab
	{
	}
}
