/*
 * Tutorial state whose load callback starts the main looping BGM, using a separate intro clip.
 */
using UnityEngine;
using System;



//-------------------------------------------------
// Status : ゲーム開始.

public class LLState_Tutorial : LLState_Base<Tutorial>
{
	static private Action bfx;
	public LLState_Tutorial()
	{
		Debug.Log( "LLState_Tutorial : construct --------------------------" );
		
		callback += ()=>{
			Debug.Log( "LLState_Tutorial : callback" );
			SystemBase<AudioManager2>.Instance.ReqBGM( "bgm_Main_loop", true, "bgm_Main_into" );
		};
	}
}
