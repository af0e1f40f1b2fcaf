/*
 * Update tasks implement play as a coroutine; its argument array defaults to null.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Mainframe更新クラスの継承対象インターフェース.
/// </summary>
public interface IMainframeUpdateTask
{
	IEnumerator play( object[] args = null );
}
