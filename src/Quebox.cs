/*
 * Keeps a timed queue of entities keyed by hash code. Each entry carries a due time, a check
 * decides which entries are ready, and Invoke runs one ready entry while InvokeAll repeats until
 * none is ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class QueEntityStocker
{
	public float time{get;set;}
	public IQueEntity que{get;set;}
}
public class Quebox
{
	Dictionary<object, QueEntityStocker> quelist = new Dictionary<object, QueEntityStocker>();
	Func<QueEntityStocker, bool> check_method;
	float framerateinterval = 1f/LoaderSetting.instance.targetFrameRate*1;
	private string _setName {get; set;}
	public Quebox ()
	{
		construct(null);
	}
	public Quebox (Func<QueEntityStocker, bool> check )
	{
		construct(check);
	}

	private void construct(Func<QueEntityStocker, bool> check )
	{
		// By default an entry is ready once game time reaches its stored time.
		this.check_method = (check != null) ? check : (q)=>q.time <= UnityEngine.Time.time;
	}
	public Quebox setName(string name)
	{
		_setName = name;
		return this;
	}
	public int Add (IQueEntity q, float t, bool playing_timer =true)
	{
		// With playing_timer true, t is a delay from now; otherwise it is an absolute Time.time
		// value. For example, t 2 at time 10 stores 12 or 2.
		return _Add(q, playing_timer ? UnityEngine.Time.time + t : t);
	}
	public int Add (IQueEntity q)
	{
		return _Add(q, 0);
	}
	private int _Add (IQueEntity q, float t)
	{
		// Two entities with the same hash code make Dictionary.Add throw.
		this.quelist.Add(q.GetHashCode(), new QueEntityStocker(){time = t, que = q});
		return q.GetHashCode();
	}
	public void Remove (object key)
	{
		if (this.quelist.ContainsKey(key)){
			this.quelist.Remove(key);
		}
	}
	public void Clear ()
	{
		this.quelist.Clear();
	}
	public int Count ()
	{
		return this.quelist.Count;
	}
	public bool Invoke ()
	{
		var que = this.findActiveQue();
		if(que.Value !=null)
		{
			// Removed before Execute so the entity can re-add itself without a key clash.
			this.Remove(que.Key);
			que.Value.que.Execute();
			return true;
		}
		return false;
	}

	public bool InvokeAll ()
	{
		while (this.isFrameTime())
		{
			if(!this.Invoke())
			{
				break;
			}
		}
		return true;
	}

	private KeyValuePair<object, QueEntityStocker> findActiveQue ()
	{
		if(this.quelist.Where(c=> this.check_method(c.Value)).Count() <1)
		{
			return new KeyValuePair<object, QueEntityStocker>();
		}
		// Dictionary order, not the earliest time, decides which ready entry runs.
		return this.quelist.Where(c=> this.check_method(c.Value)).First();
	}
	public bool isFrameTime ()
	{
		return true;
	}
}
