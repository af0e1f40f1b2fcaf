/*
 * Contract for handlers attached to a Room: they get callbacks for room creation, member entry and
 * room destruction, plus incoming messages, library errors and response timeouts, and are run
 * through init and update.
 */
using UnityEngine;

/// <summary>
/// ルーム内で使うイベントインターフェース
/// </summary>
public interface IRoomEvent {

	/// <summary>
	/// The room whose events this handler receives; it can be set from outside.
	/// </summary>
	Room mRoom { get; set; }	//ルーム
	/// <summary>
	/// Active flag read and written through the interface; what it gates is left to implementers
	/// and callers.
	/// </summary>
	bool mIsActive { get; set; } //アクティブフラグ

	/// <summary>
	/// 初期化
	/// </summary>
	void init();
	/// <summary>
	/// 更新処理
	/// </summary>
	void update();

	/// <summary>
	/// ルーム完成イベント
	/// </summary>
	void onRoomCreate();
	/// <summary>
	/// メンバールーム入場イベント
	/// </summary>
	/// <param name="memberData">入場メンバーのデータ</param>
	void onRoomIn(Room.RoomMember memberData );
	/// <summary>
	/// ルーム崩壊イベント
	/// </summary>
	/// <param name="memberData">メンバーデータ</param>
	/// <param name="reason">崩壊理由</param>
	void onRoomDestroy(Room.RoomMember memberData, Room.RoomDestroyReason reason);
	/// <summary>
	/// メッセージ受信（MyBox.json等）
	/// </summary>
	/// <param name="eventId">レスポンスのeventId（MyBox.json等）</param>
	/// <param name="body">勝手に送っているBODY（player_info.json）</param>
	void onMessage(string eventId, string body);
	/// <summary>
	/// NFWからのエラー
	/// </summary>
	/// <param name="error">エラー</param>
	void onError(WSNLibClientError error);
	/// <summary>
	/// 指定したBODYでのレスポンス タイムアウト
	/// </summary>
	/// <param name="responseData">レスポンスデータ送信関数を実行した時に返る情報</param>
	void onResponseTimeout(WSNLibResponse responseData);
}
