/*
 * Location that returns a null component name and leaves its message table empty.
 */
using UnityEngine;

public class DummyLocation : LocationDefault<DummyLocation>
{
	#region LoadStreamUserColection
		public override string AutoComponentName(){return null;}	//	通信レイヤーでの名前と被らないように破棄
		public override void setMessageTable()
		{
			//	使用しない
		}
	#endregion
}
