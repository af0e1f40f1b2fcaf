/*
 * Holds three endless coroutine tasks for a main update loop. One clears the debug log at a fixed
 * interval, one invokes the shared que collection once per frame, and one polls BackGroundFrame's
 * state at its own interval. The log task captures the log once, so it ends at the start only when
 * no debug log instance exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MUTaskCheckFps
		: IMainframeUpdateTask
{
	PlayebleDebugLog Log;

	public IEnumerator play (object[] args =null)
	{
		this.Log = PlayebleDebugLog.getInstance();
		while(true)
		{
			if(Log != null)
			{
				Log.Clear();

				yield return new WaitForSeconds(LoaderSetting.check_fps_interval);
			}
			else
			{
				break;
			}
		}
	}

	private void getFrameRate(){
		Log.text = "FPS : " + 1f/Time.deltaTime;
	}

	private void getMemoryInfo(){
		// Dividing the byte count by 1024 twice gives MB, e.g. 52,428,800 bytes shows as 50.
		Log.text = string.Format("System.GC.GetTotalMemory: {0} MB", (long)(System.GC.GetTotalMemory(false) / 1024/1024));
		Log.text = string.Format("Heap: {0} / {1} MB", UnityEngine.Profiler.usedHeapSize / 1048576, UnityEngine.SystemInfo.systemMemorySize);
		Log.text = string.Format("graphicsMemorySize: {0} MB", (long)(SystemInfo.graphicsMemorySize / 1));
		Log.text = string.Format("systemMemorySize: {0} MB", (long)(SystemInfo.systemMemorySize / 1));
		Log.text = string.Format("ScreenSize: {0} x {1}", Screen.width, Screen.height );
	}

	private void getLoadingMessage()
	{
		var dic = new System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<LoadBase.LoadingStatus>>();
		foreach(var status in LoadBase.getLoadingStatus())
		{
			if(!dic.ContainsKey((int)status.type))
			{
				dic.Add((int)status.type, new System.Collections.Generic.List<LoadBase.LoadingStatus>());
			}
			dic[(int)status.type].Add(status);
		}

		Log.text = "\n\n--------------------------------------";
		Log.text = "Load Status";
		Log.text = "--------------------------------------";
		Log.text = string.Format("Loading...isLoading   :  {0}", LoadBase.isLoading());
		// Walks type indexes from 0 up to the number of StatusType names and prints the first
		// status of each, or a dash line when there is none. With three names and statuses only of
		// type 1, the output is dash, status, dash.
		for(int i=0; i < System.Enum.GetNames(typeof(LoadBase.LoadingStatus.StatusType)).Length; i++)
		{
			if(dic.ContainsKey(i) && dic[i].Count > 0)
			{
				Log.text = string.Format("{0}   :    {1}", dic[i][0].type, dic[i][0].name);
			}
			else
			{
				Log.text = "   -------------   ";
			}
		}
	}
}
public class MUTaskCheckQue
		: IMainframeUpdateTask
{
	public IEnumerator play (object[] args =null)
	{
		while(true)
		{
			QueboxCollection.Invoke();
			// Yielding a plain value resumes the coroutine on the next frame, so the collection is
			// invoked once per frame.
			yield return true;
		}
	}
}

public class MUTaskCheckState
		: IMainframeUpdateTask
{
	public IEnumerator play (object[] args =null)
	{
		while(true)
		{

			BackGroundFrame.checkState();
			yield return new WaitForSeconds(LoaderSetting.check_state_interval);
			yield return new WaitForEndOfFrame();
		}
	}
}
