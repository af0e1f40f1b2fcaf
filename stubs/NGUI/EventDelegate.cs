// Stand-in for NGUI: EventDelegate (a callback or a target + method name run by reflection) and BetterList<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

// Serializable as NGUI's is, so a copy made by Instantiate keeps the handlers of its original.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	// A callback given directly (not looked up by name).
	Callback mRawDelegate;
	// The method looked up by name, and the target it was looked up for (a copy made by
	// Instantiate points at another target and looks it up again).
	MethodInfo mMethod;
	object mResolvedFor;

	// Removed from its list once it has run (NGUI's oneShot).
	public bool oneShot;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mRawDelegate = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return mTarget; }
		set
		{
			mTarget = value;
			mRawDelegate = null;
			mResolvedFor = null;
		}
	}

	public string methodName
	{
		get { return mMethodName; }
		set
		{
			mMethodName = value;
			mRawDelegate = null;
			mResolvedFor = null;
		}
	}

	public bool isValid
	{
		get
		{
			if (mRawDelegate != null)
			{
				object t = mRawDelegate.Target;
				return !(t is UnityEngine.Object) || (UnityEngine.Object)t != null;
			}
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	// Finds the method on the target's type or its base types, public or not, as NGUI does; the
	// overload with the fewest parameters wins.
	void Resolve()
	{
		mResolvedFor = mTarget;
		mMethod = null;
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != mMethodName || m.IsGenericMethodDefinition) continue;
				if (mMethod == null || m.GetParameters().Length < mMethod.GetParameters().Length) mMethod = m;
			}
		}
		if (mMethod == null) UnityEngine.Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
	}

	// Calls the callback, or the named method on the target (parameters get their default values).
	public bool Execute()
	{
		if (mRawDelegate != null)
		{
			if (!isValid) return false;
			mRawDelegate();
			return true;
		}
		if (mTarget == null) return false;
		if (!ReferenceEquals(mResolvedFor, mTarget)) Resolve();
		if (mMethod == null) return false;
		ParameterInfo[] ps = mMethod.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; ++i)
		{
			Type pt = ps[i].ParameterType;
			args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public override string ToString()
	{
		if (mRawDelegate != null) return "[delegate] " + mRawDelegate.Method.Name;
		return (mTarget != null ? mTarget.GetType().ToString() : "null") + "/" + mMethodName;
	}

	// Same callback, or same target and method name.
	public override bool Equals(object obj)
	{
		Callback cb = obj as Callback;
		if (cb != null) return mRawDelegate != null ? mRawDelegate.Equals(cb) : ReferenceEquals(cb.Target, mTarget) && cb.Method.Name == mMethodName;
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mRawDelegate != null || d.mRawDelegate != null) return Equals(mRawDelegate, d.mRawDelegate);
		return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
	}

	public override int GetHashCode()
	{
		return mMethodName != null ? mMethodName.GetHashCode() : 0;
	}

	// Runs every delegate of the list (a delegate may change the list while it runs).
	static public void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	static public EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	static public void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	// Adds the callback unless the list has it already.
	static public EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	// Adds a copy of the delegate unless the list has an equal one already.
	static public void Add(List<EventDelegate> list, EventDelegate ev)
	{
		Add(list, ev, ev != null && ev.oneShot);
	}

	static public void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		EventDelegate copy = ev.mRawDelegate != null ? new EventDelegate(ev.mRawDelegate) : new EventDelegate(ev.mTarget, ev.mMethodName);
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	static public bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

// A growable list that exposes its buffer and size, with a stable Sort by a comparison delegate.
public class BetterList<T> : IEnumerable<T>
{
	public delegate int CompareFunc(T left, T right);

	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
		buffer[size++] = item;
	}

	public void Clear()
	{
		Array.Clear(buffer, 0, buffer.Length);
		size = 0;
	}

	public int IndexOf(T item)
	{
		for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T[] ToArray()
	{
		T[] arr = new T[size];
		Array.Copy(buffer, arr, size);
		return arr;
	}

	// Insertion sort: stable, so equal items keep their order.
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T item = buffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(buffer[j], item) > 0)
			{
				buffer[j + 1] = buffer[j];
				--j;
			}
			buffer[j + 1] = item;
		}
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
