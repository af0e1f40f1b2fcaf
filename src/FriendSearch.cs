/*
 * Drives a lobby screen that looks up another user by the numeric ID typed into an input field and
 * shows what was found. On awake it wires the search button, finds the input and label widgets,
 * and shows the owner's own ID. A search attaches a fresh LoadJsons_SearchUserFromUid component
 * whose callbacks either raise a warning dialog (OnDataStatus) or build and fill a result panel
 * (OnSearchResult), and the shared bWarningDialog flag lets a warning suppress the result. Prefabs
 * arrive through the Attach_ message handlers and must be set before a result panel or card detail
 * can be built. Each frame, a pending back-key press either closes the result panel or returns to
 * the lobby.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フレンド検索（IDで検索）
/// </summary>
public class FriendSearch : UIControllBase
{
	/// <summary>検索結果</summary>
	private GameObject prefabSearchResult;
	/// <summary>カード詳細</summary>
	private GameObject prefabNormalCardDetail;
	/// <summary>スキルとアシスト</summary>
	private GameObject prefabCardUp;

	private NormalCardDetail normalCardDetail;
	/// <summary>スキルとアシスト</summary>
	private CardUpWindow cardUpWindow;
	/// <summary>
	/// Instances made by CreateDetail; each call destroys the previous pair first, so at most one
	/// detail view and one card-up window exist from this class.
	/// </summary>
	private GameObject m_Card;
	private GameObject m_Up;

	/// <summary>自分のID</summary>
	private UILabel Label_my_id;
	/// <summary>検索ID</summary>
	private UIInput field_id;
	/// <summary>検索ボタン</summary>
	private GameObject btn_search;

	/// <summary>情報表示部</summary>
	private FriendSearchResult searchResult;
	/// <summary>UserIDをもらう為のJSON</summary>
	private LoadJsons_SearchUserFromUid searchUserFromUid;
	/// <summary>ユーザーの情報が入ったホロビア君</summary>
	private FindFriendData findFriendData;

	/// <summary>LLで消去する為の参照</summary>
	private LLState_Lobby_FriendSearch lobbyclass;

	/// <summary>友達関連のエラーは呼ばない事にする</summary>
	private bool bWarningDialog = false;

	#region コンストラクタ

	public FriendSearch()
	{
	}

	#endregion

	/// <summary>
	/// Old instances are destroyed even when a prefab is missing, in which case nothing replaces
	/// them and the references still point at destroyed objects.
	/// </summary>
	public void CreateDetail(MonsterJoin mj)
	{
		if (m_Card)
		{
			GameObject.Destroy(m_Card.gameObject);
		}

		if (m_Up)
		{
			GameObject.Destroy(m_Up.gameObject);
		}

		if (prefabNormalCardDetail && prefabCardUp)
		{
			m_Card = Instantiate(prefabNormalCardDetail) as GameObject;
			SetParent(m_Card, GameObject.Find("FriendSearch").transform);
			normalCardDetail = m_Card.AddComponent<NormalCardDetail>();
			normalCardDetail.SetFavotiteButtonAppear(false);

			m_Up = Instantiate(prefabCardUp) as GameObject;
			SetParent(m_Up, GameObject.Find("FriendSearch").transform);

			cardUpWindow = m_Up.AddComponent<CardUpWindow>();
			cardUpWindow.SetView(false);

			normalCardDetail.SetCardUpWindow(cardUpWindow);
			normalCardDetail.monsterJoin = mj;
			// Hides every child of this object, including the search UI, before showing the
			// detail; GoToSearchResult turns them back on.
			NGUITools.SetActiveChildren(gameObject, false);
			normalCardDetail.SetView(true);

			// The detail's back button calls GoToSearchResult by name on this object.
			normalCardDetail.SetBackButtonMethod(gameObject, "GoToSearchResult");
		}
	}

	/// <summary>
	/// 検索の処理
	/// </summary>
	private void OnSearchButton()
	{
		// TryParse fails on empty text, non-digits, or values past int range: a 12-digit ID such
		// as 999999999999 overflows and shows the error dialog.
		int uid;

		string[] msg_Text;

		// エラー
		if (int.TryParse(field_id.value, out uid) == false)
		{
			// The message must split into at least three comma-separated parts: the first two
			// become the dialog text and the third the submit button label.
			msg_Text = Messages.get(transform, "FriendSearch.FriendRequestEmpty").Split(',');

			Dictionary<DialogController.selector, DialogController.Customize> viceCols
				=
				new Dictionary<DialogController.selector, DialogController.Customize>()
					{
				{
				    DialogController.selector.submit
				    ,
				    new DialogController.Customize
				    {
				    	text = msg_Text[2],
						action = () => { DialogController.setActive(false); }
				    }
				}
					};

			DialogController.setActive(new [] { msg_Text[0], msg_Text[1] }, viceCols);

			SystemBase<AudioManager2>.Instance.ReqSE("se_CannotClick");

			return ;
		}
		else
		{
			// UID代入
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			// Cleared so a warning from an earlier search does not block this search's result.
			bWarningDialog = false;

			// すでに検索した際のJSONデータがあれば削
			searchUserFromUid = gameObject.GetComponent<LoadJsons_SearchUserFromUid>();
			// Removes the previous search's loader so its callbacks no longer report into this
			// screen.
			if (searchUserFromUid)
			{
				GameObject.Destroy(searchUserFromUid);
			}

			// The loader reports back through onNotFound with a status code or through onFinish
			// with the found data.
			searchUserFromUid = gameObject.AddComponent<LoadJsons_SearchUserFromUid>();
			searchUserFromUid.user_uid = uid;// 検索UID
			searchUserFromUid.onNotFound = OnDataStatus;
			searchUserFromUid.onFinish = OnSearchResult;
		}
	}

	/// <summary>
	/// 相手のステータス取る
	/// </summary>
	/// <param name="status"></param>
	private void OnDataStatus(int status)
	{
		string[] msg_Text = null;

		switch ((LoadJsons_SearchUserFromUid.DataStatus)status)
		{
			// The ID is padded to 12 digits to match the own-ID label: ID 42 becomes
			// "000000000042", and if that equals the label the "found myself" message is shown
			// instead of "not found".
			case LoadJsons_SearchUserFromUid.DataStatus.not_found:
				// 見つからなかった＆自分自身

				if (string.Format("{0:D12}", searchUserFromUid.user_uid) != Label_my_id.text)
				{
					msg_Text = Messages.get(transform, "FriendSearch.NotFound").Split(',');
				}
				else
				{
					msg_Text = Messages.get(transform, "FriendSearch.FoundMyself").Split(',');
				}

                bWarningDialog = true;
				break;

			case LoadJsons_SearchUserFromUid.DataStatus.friend_already:
				// すでに友達状態

				msg_Text = Messages.get(transform, "FriendSearch.FriendAlready").Split(',');

                bWarningDialog = true;
				break;

			case LoadJsons_SearchUserFromUid.DataStatus.friend_request_already:
				// すでに友達申請している

				msg_Text = Messages.get(transform, "FriendSearch.FriendRequestAlready").Split(',');

                bWarningDialog = true;
				break;

			// Any other status leaves msg_Text null and the flag clear, so no dialog appears and
			// OnSearchResult is free to show the result.
			default:
				bWarningDialog = false;
				break;
		}

		//　要素入ってたらダイアログ呼ぶ
		if (msg_Text != null && bWarningDialog)
		{
			Dictionary<DialogController.selector, DialogController.Customize> viceCols
				=
				new Dictionary<DialogController.selector, DialogController.Customize>()
					{
				{
				    DialogController.selector.submit
				    ,
				    new DialogController.Customize
				    {
				    	text = msg_Text[2],
						action = () => { DialogController.setActive(false); }
				    }
				}
					};

			DialogController.setActive(new [] { msg_Text[0], msg_Text[1] }, viceCols);
		}
	}

	/// <summary>
	/// 検索結果を表示する
	/// </summary>
	/// <param name="findData"></param>
	private void OnSearchResult(FindFriendData findData)
	{
		// A warning already shown for this search means no result panel is displayed.
		if (bWarningDialog)
		{
			return;
		}
		// 検索出力
		findFriendData = searchUserFromUid.findFriendData;

		// The panel is built once and reused; later searches only reactivate it and replace its
		// data.
		if (prefabSearchResult && searchResult == null)
		{
			// プレハブを生成して突っ込む
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			GameObject obj = Instantiate(prefabSearchResult) as GameObject;

			//そのまま自分オブジェクトにぶち込む
			SetParent(obj, gameObject);

			// インスタンス取ったりイベント発火したり
			searchResult = obj.AddComponent<FriendSearchResult>();

			// アイコン出力
			searchResult.CreateIcon();
		}

		// 有効化
		if (searchResult != null)
		{
			NGUITools.SetActive(searchResult.gameObject, true);
			searchResult.SetFriendData(findFriendData);
		}
	}

	/// <summary>
	/// メインに戻る
	/// </summary>
	private void GoToSearchResult()
	{
		// Only valid after CreateDetail built the views, since normalCardDetail and cardUpWindow
		// are used without null checks.
		NGUITools.SetActiveChildren(gameObject, true);

		normalCardDetail.SetView(false);

		cardUpWindow.SetView(false);

		LobbyFooterController.SetVisibilty(true);
	}

	#region タスク処理

	/// <summary>
	/// 検索プレハブをもらう
	/// </summary>
	/// <returns></returns>
	protected void Attach_SearchResultPrefab(VALVORIASendMessageTelegram arg)
	{
		// プレハブ情報もらう
		prefabSearchResult = arg.gameObject;
	}

	/// <summary>
	/// normalcardDetail
	/// </summary>
	/// <param name="arg"></param>
	private void Attach_NormalCardDetailPrefab(VALVORIASendMessageTelegram arg)
	{
		// Needed, together with prefabCardUp, before CreateDetail can build anything.
		prefabNormalCardDetail = arg.gameObject;
	}

	/// <summary>
	/// card up
	/// </summary>
	/// <param name="arg"></param>
	private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCardUp = arg.gameObject;
	}

	#endregion

	#region UIControlSeedE処理

	protected override void awakeControll()
	{
		/// LLのuiイベントの取得
		gameObject.AddComponent<APEvent_Lobby_FriendSearch>();
		// Kept so updateControll can poll the back-key flag each frame.
		lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_FriendSearch>();


		/// 検索ボタン
		Transform tmp = this.getWidgetTransform<UIWidget>("btn_search");
		if (tmp)
		{
			btn_search = tmp.gameObject;
			AddEventTrigger(btn_search, this, "OnSearchButton", "onClick");
		}

		/// 検索ゾーン
		tmp = this.getWidgetTransform<UIWidget>("field_id");
		if (tmp)
		{
			field_id = tmp.GetComponent<UIInput>();
		}

		/// 自分のID
		Label_my_id = this.getWidget<UILabel>("Label_my_id");

		/// 初期ステータス取る
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		// Zero-padded to 12 digits; OnDataStatus relies on this exact format to detect a search
		// for one's own ID.
		Label_my_id.text = string.Format("{0:D12}", profile.userUid);
	}
	protected override void startControll()
	{
	}

	/// <summary>
	/// Does nothing until lobbyclass is set in awakeControll.
	/// </summary>
	protected override void updateControll()
	{
		if (lobbyclass != null)
		{
			//フレンド検索プレハブ中にバックキーが押されたら
			if (lobbyclass.onBackKey)
			{
				// Cleared first so one press is handled only once.
				lobbyclass.onBackKey = false;
				if (searchResult != null && searchResult.gameObject.activeSelf == true)
				{
					//プレハブ検索窓から抜けるだけ
					searchResult.CloseFromBackKey();
				}
				else
				{
					//ロビーに戻る
					SendMessage("Event_Select_Back");
				}
			}
		}
	}
	protected override void destroyControll()
	{
	}

	#endregion
}
