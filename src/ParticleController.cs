using UnityEngine;

/// <summary>
/// Switches the particle effects now on screen on or off (the Other menu's effect setting; effects
/// made later read the saved setting themselves).
/// </summary>
public class ParticleController
{
	public static void EffectOn()
	{
		foreach (ParticleSystem particle in Object.FindObjectsOfType<ParticleSystem>())
		{
			particle.Play(true);
		}
	}

	public static void EffectOff()
	{
		foreach (ParticleSystem particle in Object.FindObjectsOfType<ParticleSystem>())
		{
			particle.Stop(true);
		}
	}
}
