/*
 * Runs callbacks on a timer component and removes the component when done. TimerExecute repeats an
 * action count times at a fixed interval, while the Func overload of WaitForCallback polls a
 * condition and then runs the action once.
 */
using UnityEngine;
using System;
using System.Collections;

public class Timer : MonoBehaviour {
	public int execute_setcount;
	public float execute_speed;
	public string task;

	/// <summary> 
	///  time 秒置き
	///  count 起動回檎
	///  action 実行関数
	/// </summary> 
	
	public void TimerExecute(float time,int count,Action action){
		StartCoroutine (execute(time,count,action));
	}
	
	private IEnumerator execute(float time,int count,Action action){
		execute_speed = time;
		execute_setcount = count;
		// The action runs before each wait, so the first call is immediate; with count 0 the
		// component is destroyed at once.
		for(int i=0;i<count;i++){
			execute_setcount--;
			action ();
			yield return new WaitForSeconds (time);
		}
		Destroy (this);
	}
	/// <summary>
	/// 時間後、 X.Action実行
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="action">Action.</param>
	public void WaitForCallback ( float time , Action action  ){
		QueboxCollection.Que.Add( new QueEntity_Default( () => {
			action();
			Destroy(this);
		}) , time , true );
	}	

	public void WaitForCallback ( Func<bool> func , float time , Action action ){
		// This is skipped while the GameObject is inactive, so the action then never runs and the
		// component stays.
		if (gameObject.activeSelf) {
			StartCoroutine (wait (func, time, action));
		}
	}
	
	IEnumerator wait ( Func<bool> func , float time , Action action  ){
		yield return new WaitForFixedUpdate();
		while ( func() ) {
			yield return new WaitForSeconds (time);
		}
		action ();
		Destroy (this);
	}
	public Timer setTaskName(string str){
		task = str;
		return this;
	}
}
