/*
 * Defines the service-end location and the state that loads it. Execute shows a loading screen and
 * adds a callback that hides it once the location reports it has loaded, or at once if no instance
 * exists. Leaving the state runs the callback given to the constructor, or removes the location
 * from the background frame if none was given. The back button queues that same exit.
 */
using UnityEngine;

using ExternalPrefab = ResourceTester.ExternalPrefab;

/// <summary>
/// サービス終了
/// </summary>
public class ServiceEnd : LocationDefault<ServiceEnd>
{
}

/// <summary>
/// サービス終了
/// </summary>
public class LLState_ServiceEnd : LLState_Base<ServiceEnd>
{
	private System.Action m_callback;

	public LLState_ServiceEnd(System.Action action = null)
	{
		if(action != null) m_callback = action;
	}

    /// <summary>
    /// Raises the close event
    ///
    /// 廃止にする前にクローズ
    /// </summary>
    public override void Close() { base.Close(); }

    /// <summary>
    /// Execute this instance
    ///
    /// 実行
    /// </summary>
    public override void Execute()
	{
		//ロード画面を出す
		LoadBase.isLoading(true, ToString());

		// Combine adds this handler to any existing callback instead of replacing it; it has to be
		// in place before base.Execute runs.
		callback = (System.Action)System.Delegate.Combine(callback, new System.Action(
			() =>
			{
				if(LocationEntityBase<ServiceEnd>.getInstance() != null)
				{
					//ロード完了時にローディングを閉じる。
					LocationEntityBase<ServiceEnd>.getInstance().OnLoaded = () =>
					{
						//ローディングを消す
						LoadBase.isLoading(false, ToString());
					};
				}
				else
				{
					//ローディングを消す
					LoadBase.isLoading(false, ToString());
				}
			})
		);

		base.Execute();
	}

	public override void callNonActive()
	{
		// The base teardown runs first, then either the custom callback or the removal.
		base.callNonActive();

		if(m_callback != null)
		{
			m_callback();
		}
		else
		{
			//削除
			LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
		}
	}

	public override void OnBackButton()
	{
		// The exit is queued rather than run directly from the button press.
		QueboxCollection.Que.Add ( new QueEntity_Default(()=>callNonActive()) );
	}
}
