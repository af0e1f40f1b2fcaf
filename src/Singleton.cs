using UnityEngine;

public class Singleton<T> where T : class , new () {

	/// <summary>
	/// The instance.
	/// インスタンスを保持
	/// </summary>
	private static T instance;

	/// <summary>
	/// Gets the instance.
	/// 呼び出し時生成/取得
	/// </summary>
	/// <returns>The instance.</returns>
	public static T GetInstance () {
		// 複数から呼ばれてもインスタンスを1つだけ生成させるためにロック
		lock( typeof(T) ){
			// インスタンスが生成されていない場合生成
			if (Singleton<T>.instance == null) {
		        Singleton<T>.instance = new T();
		    }
		}
	    // インスタンスを返す
	    return Singleton<T>.instance;
	}

	/// <summary>
	/// The next GetInstance call builds a new instance; holders of the old instance keep it.
	/// </summary>
	public static void ClearInstance(){
		Singleton<T>.instance = null;
	}

}
