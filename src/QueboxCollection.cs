/*
 * Singleton registry of named Quebox queues, worked through by calling Invoke. New boxes wait in
 * quebox_union and join the live quebox dictionary only at the end of an Invoke pass. Removals are
 * recorded in remove_names and applied in that pass too, so the live dictionary is never changed
 * while it is being enumerated. Each pass runs every non-empty box, then marks for removal the
 * boxes that are empty after running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class QueboxCollection : Singleton<QueboxCollection>
{
	/// <summary>
	/// Names whose boxes are dropped at the end of an Invoke pass; only the keys are read.
	/// </summary>
	private Dictionary<string,bool> remove_names = new Dictionary<string, bool>();
	private Dictionary<string,Quebox> quebox = new Dictionary<string, Quebox>();
	/// <summary>
	/// Boxes made since the last Invoke; Add looks here as well, so repeated calls with one name
	/// before then share one box.
	/// </summary>
	private Dictionary<string, Quebox> quebox_union = new Dictionary<string, Quebox>();
	
	public QueboxCollection()
	{
		quebox.Clear();
	}
	
	/// <summary>
	/// Returns the live or pending box with this name; the finish predicate e is used only when a
	/// new box is made and is ignored otherwise.
	/// </summary>
	private Quebox Add(string name,Func<QueEntityStocker,bool> e)
	{
		lock(quebox_union)
		{
			Quebox _ques;
			if(quebox.ContainsKey(name))
			{
				_ques = quebox[name];
			}
			else if(quebox_union.ContainsKey(name))
			{
				_ques = quebox_union[name];
			}
			else
			{
				_ques = new Quebox(e).setName(name);
				quebox_union.Add(name,_ques);
			}
			return _ques;
		}
	}
	
	private Quebox Add(string name)
	{
		return this.Add(name,null);
	}

	/// <summary>
	/// Removing a missing name does nothing. The result is always true, so the All call in _Invoke
	/// visits every name.
	/// </summary>
	private bool Remove(string name)
	{
		if(quebox.ContainsKey(name))quebox.Remove(name);
		return true;
	}

	public static int createQueboxAndAddQue(string name,Func<bool> isFinish,Action e)
	{
		// The Func<bool> is wrapped to ignore the stocker argument.
		return createQuebox(name,(q)=>isFinish()).Add(new QueEntity_Default(e));
	}
		
	public static Quebox createQuebox(string name,Func<QueEntityStocker,bool> e)
	{
		return Singleton<QueboxCollection>.GetInstance().Add(name,e);
	}
	
	public static void clearQuebox(string name)
	{
		// Removal waits for the end of an Invoke pass; until then the box stays live and keeps
		// running.
		Singleton<QueboxCollection>.GetInstance().remove_names[name] = true;
	}

	public static void createAndAddQue(Action e,float time)
	{
		Que.Add(new QueEntity_Default(e), time, true);
	}
	
	public static void createAndAddQue(object owner,Action e,Func<QueEntityStocker,bool> isFinish)
	{
		// The owner's hash code names the box, so calls with the same owner share one box and keep
		// the first predicate given.
		createQuebox(owner.GetHashCode().ToString(),isFinish).Add(new QueEntity_Default(e));
	}
	
	public static void Invoke()
	{
		Singleton<QueboxCollection>.GetInstance()._Invoke();
	}

	private void _Invoke()
	{
		lock(quebox)
		{
		// An exception from a box cuts short the runs and empty-box checks of that pass, but the
		// removal and merge steps below still run.
		try{
			foreach(var que_pair in quebox)
			{	
				if(que_pair.Value.Count()>0)
				{
					que_pair.Value.InvokeAll();
				}
			}
			foreach(var que_pair in quebox)
			{	
				if(que_pair.Value.Count()<=0)
				{
					clearQuebox(que_pair.Key);
				}
			}
		}catch(Exception e){
			Debug.LogError("Exception! *****************\n count: {0}\n message: {1}",quebox.Count(),e);
		}
		lock(remove_names)
		{
			if(remove_names.Count>0)
			{
				remove_names.All(c=>Remove(c.Key));
				remove_names.Clear ();
			}
		}
		lock(quebox_union)
		{
			if(quebox_union.Count>0)
			{
				foreach(var item in quebox_union)
				{
					quebox.Add(item.Key,item.Value);
				}
				quebox_union.Clear();
			}
		}
		}
	}

	public static Quebox Que
	{
		get{
			// The box is made on first use and stays in the pending set until the next Invoke;
			// later reads before then get the same pending box through Add. The three properties
			// below follow the same pattern.
			var key = "Time";
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(key))
			{
				return Singleton<QueboxCollection>.GetInstance().Add(key);
			}
			else
			{
				return Singleton<QueboxCollection>.GetInstance().quebox[key];
			}
		}
	}
	public static Quebox Que_isLoading
	{
		get{
			var key = "isLoading";
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(key))
			{
				return Singleton<QueboxCollection>.GetInstance().Add(key);
			}
			else
			{
				return Singleton<QueboxCollection>.GetInstance().quebox[key];
			}
		}
	}
	public static Quebox Que_isWaiting
	{
		get{
			var key = "isWaiting";
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(key))
			{
				return Singleton<QueboxCollection>.GetInstance().Add(key);
			}
			else
			{
				return Singleton<QueboxCollection>.GetInstance().quebox[key];
			}
		}
	}
	public static Quebox Que_isMasking
	{
		get{
			var key = "isMasking";
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(key))
			{
				return Singleton<QueboxCollection>.GetInstance().Add(key);
			}
			else
			{
				return Singleton<QueboxCollection>.GetInstance().quebox[key];
			}
		}
	}
}
