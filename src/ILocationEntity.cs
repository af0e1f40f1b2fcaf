using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A location: the root object of one screen. LoadLocation and LoaderAttatch call these while its
/// prefab tree is built; the loaders that build it register in ProgressList until they finish.
/// </summary>
public abstract class ILocationEntity : MonoBehaviour
{
	/// <summary>The prefab loaders still building this location; each removes itself when done.</summary>
	public List<GameObject> ProgressList = new List<GameObject>();

	/// <summary>Runs once the location has finished loading.</summary>
	public Action OnLoaded = () => {};

	/// <summary>Set by LoaderAttatch when the prefab tree has been started (or there is none).</summary>
	public bool isAutoComponentStarted { get; set; }

	public bool isProgressFinish
	{
		get
		{
			// A loader destroyed along with its parent no longer holds the location back.
			ProgressList.RemoveAll(c => c == null);
			return isAutoComponentStarted && ProgressList.Count == 0;
		}
	}

	/// <summary>The name of the prefab configuration to build, or null for a location with no prefab tree.</summary>
	public virtual string AutoComponentName()
	{
		return null;
	}

	public virtual void AutoComponentPreAction()
	{
	}

	public virtual bool AutoComponentPreActionFinished()
	{
		return true;
	}

	public virtual void AutoComponentPostAction()
	{
	}

	public virtual void repositionNow()
	{
	}
}
