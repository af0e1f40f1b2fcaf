using UnityEngine;
using System;


// ActionはIActionDelegate
public interface IActionDelegate
{
	// アクション起動前に呼ばれる
	void preAction();

	// アクション起動後に呼ばれる
	void postAction();

	// 起動条件をチェック
	bool isTrigger();

	// Actionの実行条件メソッド
	void setTrigger( Func<bool> method );
}
