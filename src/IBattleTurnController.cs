using UnityEngine;
using System;


/// <summary>
/// バトルターン管理インターフェース
/// </summary>
interface IBattleTurnController
{
	/// <summary>
	/// ターンの進行をセットする
	/// </summary>
	void Next<T>( T menu, IActionTelop telop, System.Action action );

	/// <summary>
	/// テロップコール
	/// </summary>
	void CallTelop( IActionTelop telop, TelopDefines.Telop type, System.Action action );

	/// <summary>
	/// 戦闘情報のセット
	/// </summary>
	void setInfoMessage( params object[] args );

	/// <summary>
	/// カレントターンが変わった際のコールバックを設定する
	/// </summary>
	void setCurrentTurnChangeCallbackAction( Action action );
}
