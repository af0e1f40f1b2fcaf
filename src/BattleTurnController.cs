/*
 * Tracks the battle's turn number and which side is acting. One instance is stored as a static
 * singleton when Awake runs. Next advances the counter, plays a caption, and after a fixed delay
 * flips between Player and Enemy. During that flip it runs the callback saved by the previous Next
 * call and stores the new one. Each change to the counter or the limit is pushed to a lazily
 * created ViewInfoMessage.
 */
using UnityEngine;

internal class BattleTurnController : MonoBehaviour, IBattleTurnController
{
	private const float turn_wait_time = 2.5f;
	
	/// <summary>
	/// Starts as a no-op so the first flip can invoke it without a null check.
	/// </summary>
	private System.Action turn_change_callback_action = () => {};
	
    private ViewInfoMessage _infomessage = null;
    
	/// <summary>
	/// Assigned in Awake; if several instances exist, the last one to wake is the one stored.
	/// </summary>
	public static BattleTurnController instance { get; private set; }
	public static BattleTurnController GetInstance () { return instance; }

    public enum Turn : int{ Start, Player, Enemy, Wait, Exit }
	private static Turn default_turn = Turn.Player;

	// 現在のターン状態
    public Turn turn_state_current { get; private set; }

	// ターン数
    public int turn_number_current { get; private set; }

	// 最大ターン数
	public int turn_number_max { get; private set; }

	// ターン状態のリセット
	public static void Reset()
	{
		// Works through the singleton, so calling Reset before any Awake throws
		// NullReferenceException.
		GetInstance().turn_number_current = 0;
		GetInstance().turn_number_max     = 99;
		GetInstance().turn_state_current  = default_turn;
	}

	/// <summary>
	/// Returns this so calls can be chained.
	/// </summary>
	public IBattleTurnController SetTurnMax( int num )
	{
		this.turn_number_max = num;
		setInfoMessage();
		return this;
	}

	private void Awake() {
		instance = this;
		Reset();

		// ターンUI初期化
		setInfoMessage( 0, 0 );
	}
	
	public void CallTelop(IActionTelop telop, TelopDefines.Telop telopname, System.Action action)
	{
		if (telopname != TelopDefines.Telop.None)
		{
			// テロップ再生
			telop.Play(telopname.ToString());
			// A new Timer component is added on every call and runs the action after 2.5 s. With
			// Telop.None, neither the caption nor the action runs.
			gameObject.AddComponent<Timer>().WaitForCallback((float)turn_wait_time, action);
		}
	}
	
	// ターン進行メソッド(プレイヤー > エネミーにターンを変更する)
	public void Next<T>( T m, IActionTelop telop, System.Action action ){
		TelopDefines.Telop telopname = TelopDefines.Telop.None;
		System.Action onFinished = () => {};
		// Only Player and Enemy advance the turn. Start, Wait and Exit reach CallTelop with None,
		// so nothing happens.
		switch (turn_state_current){
			case Turn.Player:
			case Turn.Enemy:
				// ターンを進める
				if (!AddTurnNumber())
				{
					telopname = TelopDefines.Telop.GameOver;
					return;
				}
				
				// ターン処理を継続
				telopname    = TelopDefines.Telop.Player;
				// Runs the previously stored callback and then stores this call's action. For
				// example, after Next(a) and then Next(b), the first flip runs the no-op and
				// stores a, and the second flip runs a and stores b.
				onFinished = () => {
					this.turn_state_current = (this.turn_state_current==Turn.Player ? Turn.Enemy : Turn.Player);
					this.turn_change_callback_action();
					this.turn_change_callback_action = action;
				};
				break;
		}
		CallTelop(telop, telopname, onFinished);
	}

    // ターン番号を１進める
    protected bool AddTurnNumber()
    {
        // With the default limit of 99, the call made when current is 98 raises it to 99 and
        // returns true; the next call fails and signals game over.
        if (turn_number_current < turn_number_max)
        {
            turn_number_current++;
            setInfoMessage();
			return true;
        }
		APEvent_QuestMainMenu.Event_Game_Over();
        return false;
    }

	private ViewInfoMessage infomessage {
		get {
			string resourcePath = AttackMenusetting_Getter.common != null ? AttackMenusetting_Getter.common.info_objectname : null;
			// The view is built once. The resource path is read on every access but only matters
			// the first time.
			if (_infomessage == null) {
				_infomessage = new ViewInfoMessage( resourcePath );
			}
			return _infomessage;
		}
	}

	public void setCurrentTurnChangeCallbackAction(System.Action action)
	{
		this.turn_change_callback_action = action;
	}

	public void setInfoMessage()
	{
		setInfoMessage( turn_number_current, turn_number_max );
	}

	public void setInfoMessage( params object[] args )
	{
		infomessage.View( args );
	}
}
