/*
 * Keeps a static list of instances for each entity type T and builds each one through
 * LoadLocation, which creates a GameObject carrying a component named after T, registers it, and
 * queues two jobs on QueboxCollection: one that waits for the component's pre-action and config,
 * then runs the caller's callback and attaches the auto components, and a final one that fires
 * OnLoaded once progress is finished. State switching always runs on the BackGroundFrame instance.
 * It keeps one main state plus a list of additive states, and ChangeLocation closes all of them
 * before executing the new main state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// シングルトン風Entity
/// </summary>
public abstract class LocationEntityBase<T> : ILocationEntity where T : class
{

	/// <summary>
	/// Main state, replaced only inside _ChangeLocationCoroutinePlay; laststate below keeps the one
	/// it replaced.
	/// </summary>
	public ILocationLoaderOnState state;
	public ILocationLoaderOnState laststate;

	/// <summary>
	/// States running alongside the main one; every ChangeLocation closes and empties this list.
	/// </summary>
	public List<ILocationLoaderOnState> additive_state_collect = new List<ILocationLoaderOnState>();
	public ILanguage Messagetable;

	public string MessageFilename { get { return Messagetable != null ? Messagetable.filename : null; } }


	protected LocationEntityBase() : base() { }

	/// <summary>
	/// Static per closed generic type, so each T has its own list; getInstance returns only the
	/// first entry, so a second load of the same T is registered but not returned.
	/// </summary>
	protected static List<T> instances = new List<T>();
	public static string methodname_LoadLocation = "LoadLocation";

	//---------------------------------
	#region pulic Functions

	public PlayebleDebugLog Log { get { return PlayebleDebugLog.getInstance(); } }
	private static string getName { get { return typeof(T).ToString(); } }

	public static T LoadLocation(System.Action create_instance_callback)
	{
		return LoadLocation<LoadXmls_Prefabsetting>(create_instance_callback);
	}
	public static T LoadLocation<Tprefabsetting>(System.Action create_instance_callback) where Tprefabsetting : ILoadXmlUser
	{
		var prefab = new GameObject(getName);
		// AddComponent by type-name string, so T must name a component type implementing
		// ILocationEntity.
		var containar = prefab.AddComponent(getName) as ILocationEntity;
		instances.Add(containar as T);
		containar.AutoComponentPreAction();
		// Hash plus current time gives each load its own queue name.
		string q_name = containar.GetHashCode().ToString() + Time.time;
		System.Func<bool> debug = () => 
		{
			return true;
		};
		// Given to the queue as the condition for act: the callback and auto-component creation
		// wait for the pre-action and T's config.
		System.Func<bool> ready = () => {
			return debug() && containar.AutoComponentPreActionFinished() && LoaderAttatch.checkConfigReady<T>(containar as T); 
		};
		System.Action act = () => {

			if (create_instance_callback != null)
			{
				create_instance_callback();
			}



			LoaderAttatch.CreateAutoComponentObject_AfterLoadConfigure<Tprefabsetting>(prefab, containar);
		};

		QueboxCollection.createQueboxAndAddQue(q_name, ready, act);

		//final
		QueboxCollection.createQueboxAndAddQue(
			"LoadLocation." + containar.GetHashCode()
			, () =>
			{
				// A null container also satisfies the condition, letting the final job finish
				// without calling OnLoaded.
				return containar == null || containar.isProgressFinish;
			}
			, () =>
			{
				if (containar != null) { containar.OnLoaded.Invoke(); }
			}

			);

		// Returns before loading completes; subscribe to OnLoaded to know when it is done.
		return containar as T;
	}



	public static T getInstance()
	{
		return instances.Count > 0 ? instances.ElementAt(0) : null;
	}

	public static void ClearLocation()
	{
		if (getInstance() != null)
		{
			UnityEngine.Object.Destroy((getInstance() as MonoBehaviour).gameObject);
		}
		// Removal and the cleanup of messages and config keyed by the type name happen even when
		// no instance existed.
		instances.Remove(getInstance());
		Messages.Remove(getName);
		LoaderAttatch.RemoveConfig(getName);
	}

	public TState getStateInstance<TState>() where TState : class
	{
		return state as TState;
	}
	public TState getAdditionStateInstance<TState>() where TState : class
	{
		return getAdditionStateInstance(typeof(TState)) as TState;
	}
	public ILocationLoaderOnState getAdditionStateInstance(System.Type t)
	{
		// Matches exact runtime type only, so a subclass of t is not found.
		if (additive_state_collect.Count > 0 && additive_state_collect.Where(c => c.GetType() == t).Count() > 0)
		{
			return additive_state_collect.First(c => c.GetType() == t);
		}

		return null;
	}


	protected static void ChangeLocation(string statename)
	{
		var s = MyRefretion.createInstance<ILocationLoaderOnState>(statename);
		ChangeLocation(s);

	}
	protected static void ChangeLocation(ILocationLoaderOnState s)
	{
		// Every state change goes through BackGroundFrame's instance whatever T is, so that
		// location must be loaded first.
		var _this = LocationEntityBase<BackGroundFrame>.getInstance();
		// Stopping by name first cancels a change still in progress, so only the latest request
		// runs to completion.
		_this.StopCoroutine("_ChangeLocationCoroutinePlay");
		_this.StartCoroutine("_ChangeLocationCoroutinePlay", s);
	}

	protected static void AdditiveLocation(ILocationLoaderOnState s)
	{
		var _this = LocationEntityBase<BackGroundFrame>.getInstance();
		_this._AdditiveLocationAdd(s);
	}


	/// <summary>
	/// 既存のstateを破棄して、常駐stateを１個released にして
	/// 必ずそのstateになる
	/// </summary>
	/// <param name="s"></param>
	protected static void AdditiveLocationSingle(ILocationLoaderOnState s)
	{
		var _this = LocationEntityBase<BackGroundFrame>.getInstance();
		_this._AdditiveLocationClear();
		_this._AdditiveLocationAdd(s);
	}


	public static void RemoveLocation(ILocationLoaderOnState s)
	{
		var _this = LocationEntityBase<BackGroundFrame>.getInstance();
		if (_this == null) { return; }
		_this._AdditiveLocationRemove(s);
	}






	#endregion //////////////


	#region inner Functions

	private IEnumerator _ChangeLocationCoroutinePlay(ILocationLoaderOnState s)
	{
		Debug.Log("<b><color=#00ffffff>> next_state　...{0}</color></b>", s);
		var loading_hundle = s.ToString() + "_ChangeLocationCoroutinePlay." + this.GetHashCode().ToString();
		LoadBase.ResetAndSetLoading(loading_hundle);

		// Fades to black and waits screenfilter_time before tearing anything down.
		ACIFader screen = BackGroundFrame.getScreenFader(BackGroundFrame.ScreenFilter.ScreenBlack);
		if (screen != null)
		{
			screen.toActionOfReset();
		}


		yield return new WaitForSeconds(LoaderSetting.screenfilter_time);

		{

			if (state != null) { state.Close(); }

		}

		//常駐ステートも同時に削除する
		_AdditiveLocationClear();

		// Each yield return true waits one frame, spacing out the close, unload and execute steps.
		yield return true;


		AssetBundleDLFromXML.UnloadAll(false, false, false);
		yield return true;



		laststate = state;
		state = s;
		state.Execute();

		yield return true;
		yield return true;

		// Loading flag, set under the same handle at the start, is cleared two frames after the
		// new state executes.
		LoadBase.isLoading(false, loading_hundle);
	}
	private void _AdditiveLocationClear()
	{
		if (additive_state_collect.Count > 0)
		{
			// All is used as a loop: the lambda returns true, so every state is closed before the
			// list is cleared.
			additive_state_collect.All(c =>
			{
				c.Close();
				return true;
			});
			additive_state_collect.Clear();
		}

	}
	private void _AdditiveLocationRemove(ILocationLoaderOnState s)
	{
		if (additive_state_collect.Contains(s))
		{
			s.Close();
			additive_state_collect.Remove(s);
		}
	}
	private void _AdditiveLocationAdd(ILocationLoaderOnState s)
	{
		Debug.Log("<b><color=#ff00ffff>>>  additive_state　add...{0}</color></b>", s);
		// Removing first keeps the same state from being listed twice; an already present one is
		// closed, then executed again.
		_AdditiveLocationRemove(s);
		s.Execute();
		additive_state_collect.Add(s);
	}



	public override void repositionNow()
	{

		// Coroutines cannot start on an inactive object.
		if (this.gameObject.activeSelf)
		{
			StopCoroutine("_reposition");
			StartCoroutine("_reposition");
		}

	}
	private IEnumerator _reposition()
	{
		yield return true;

		LPDNGUI.refreshUIPanelStatic(this.gameObject, () =>
		{
			// The object may be destroyed before the panel refresh calls back.
			if (this.gameObject == null) { return; }

			var ls = this.GetComponentsInChildren<UIGrid>();
			if (ls.Length > 0)
			{
				foreach (var l in ls)
				{
					l.repositionNow = true;
					l.enabled = true;
				}
			}
		});
	}


	#endregion //////////////
}
