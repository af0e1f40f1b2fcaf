using UnityEngine;

/// <summary>
/// キュー管理される処理用Interface
/// </summary>
public interface IQueEntity {
	/// <summary>
	/// 処理関数
	/// </summary>
	/// <remarks>
	/// 処理実態はこちらを実装してください。
	/// </remarks>
	void Execute();
}
