/*
 * Drives the lobby and re-checks asset bundles while it is shown. AutoComponentPostAction queues
 * work that runs once LLState_Lobby reports all progress finished. That work resets the new-asset
 * state, starts the ReloadAssetBundle coroutine and sets isLobbyLoadEnd, which opens the focus and
 * unpause handlers. The coroutine polls, waits while a dialog is active or the load stream is
 * loading, and starts a bundle check only when the interval throttle allows it. It stops once new
 * assets are loaded or a jump to the title is chosen. The load stream collection is built lazily
 * as an LSUser_Lobby bound to this GameObject.
 */
using UnityEngine;
using System.Collections;
using System;

public class Lobby : LocationDefault<Lobby>
{
	/// <summary>
	/// Stays false until the queued post-action runs, so focus and unpause events before then do
	/// not start the coroutine.
	/// </summary>
	private bool isLobbyLoadEnd = false;

	public GameObject lobbyother;
	public GameObject lobbyshop;

    public Lobby()
    {
    }

	private void Update()
	{
		//  キャンペーンから戻ると、なぜか選択されていない状態に戻ってしまうので、Lobby_Otherオブジェクトの取得も定期的に行う
		if (lobbyother == null)
		{
			// Find only returns active objects, so this retries every frame until one is found.
			GameObject lobbyOtherObj = GameObject.Find("Lobby_Other");
			if (lobbyOtherObj != null)
			{
				lobbyother = lobbyOtherObj;
			}
		}

		if (lobbyshop == null)
		{
			GameObject lobbyShopObj = GameObject.Find("Lobby_Shop");
			if (lobbyShopObj != null)
			{
				lobbyshop = lobbyShopObj;
			}
		}
	}

	//  新規AssetBundle取得開始(or直近取得済み) … たまってるDLタスクを完了させたいので「直近」はすぐに更新しないよう制御
	private bool _NowAssetBundleCheckingOrNearTimeChecked = false;
	/// <summary>
	/// Getter is true while a check is flagged or while the last set is younger than the interval;
	/// e.g. with a 30 s interval, clearing the flag at 10 s still reads true until 40 s, because
	/// every set, true or false, restamps the time.
	/// </summary>
	public bool NowAssetBundleCheckingOrNearTimeChecked
	{
		get
		{
			return (_NowAssetBundleCheckingOrNearTimeChecked || ((DateTime.Now - lastAssetBundleCheckTime).TotalSeconds < LoaderSetting.instance.ASSETBUNDLE_CHECK_INTERVALTIME) );
		}
		set
		{
			_NowAssetBundleCheckingOrNearTimeChecked = value;
			lastAssetBundleCheckTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Starts at the default DateTime, so the first elapsed time is huge and the throttle is open.
	/// </summary>
	private DateTime lastAssetBundleCheckTime = new DateTime();

	public override void AutoComponentPostAction()
	{
		{
			// Hash code and time make the tag differ between components and between calls.
			string tag = "Lobby.AutoComponentPostAction." + this.GetHashCode() + "." + Time.time;
			Func<bool> que1 = (() => {
				if (LLState_Lobby.isProgressFinishAll())
				{
					return true;
				}
				return false;
			});
			Action que2 = (() => {
				// Reset runs before the coroutine starts, so the loop does not exit at once on a
				// stale new-asset flag.
				AssetBundleDLFromXML.NewAssetLoadedReset();
				this.StartCoroutine("ReloadAssetBundle");
				this.isLobbyLoadEnd = true;
				Debug.Log("************** isLobbyLoadEnd **************");
			} );
			QueboxCollection.createQueboxAndAddQue(tag, que1, que2);
		}

		base.AutoComponentPostAction();
	}

	private void _ReloadAssetBundleCallback()
	{
		// Clearing also restamps the time, so the next check waits a full interval after this
		// completion.
		NowAssetBundleCheckingOrNearTimeChecked = false;
		Debug.Log("AssetBundleDLFromXML.instance.NewAsset.Count :{0}", AssetBundleDLFromXML.instance.NewAsset.Count);
		if (AssetBundleDLFromXML.isNewAssetLoaded)
		{
			// Comma-separated message parts feed the dialog; its confirm action moves to the boot
			// frame state and closes it.
			DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform).Split(','), () =>
			{
				BackGroundFrame.next_state = new LLState_BootFrame();
				DialogController.setActive(false);
			});
		}
	}

	//  一旦ジャンプが設定されたらジャンプ以外処理しないようにして他と競合させない
	private bool isJumpToTitled = false;
	/// <summary>
	/// Shows the same boot-frame dialog as the reload callback; the caller sets isJumpToTitled
	/// first so the loop issues it only once.
	/// </summary>
	private void JumpToTitleOfParameteUserProfile()
	{
		DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform).Split(','), () =>
		{
			BackGroundFrame.next_state = new LLState_BootFrame();
			DialogController.setActive(false);
		});
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if (!this.isLobbyLoadEnd) return;

		if (focusStatus)
		{
			// Stopping by name before starting keeps a single loop running after repeated focus
			// events.
			this.StopCoroutine("ReloadAssetBundle");
			this.StartCoroutine("ReloadAssetBundle");
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!this.isLobbyLoadEnd) return;

		if (!pauseStatus)
		{
			this.StopCoroutine("ReloadAssetBundle");
			this.StartCoroutine("ReloadAssetBundle");
		}
	}


	private IEnumerator ReloadAssetBundle()
	{
		// Skipped entirely during the tutorial; focus or unpause events just restart and exit
		// again.
		if (Account.IsTutorial) yield break;

		//  ロビー表示中のAssetBundleDL遅延判定を検証対象
		while (true)
		{
			// The one-second delay here is added to the interval wait below; e.g. a 30 s interval
			// gives a pass about every 31 s.
			yield return new WaitForSeconds(1f);
			Debug.Log("* check.ReloadAssetBundle");
			//  Dialog表示中、シーン遷移中は検証しない, Dialog表示中に他Dialog起動は無し(?)でDialog外にて検証
			while (DialogController.IsActiveDialog || LoadStreamAccessManager.isLoading())
			{
				yield return new WaitForSeconds(1f);
			}

			//  一旦ジャンプが設定されたらジャンプ以外処理しないようにして他と競合させない
			if (this.isJumpToTitled) break;
			else if(ParameterUserProfile.isJumpToTitle())
			{
				// Set before showing the dialog, so a later restarted loop breaks without stacking
				// a second dialog.
				this.isJumpToTitled = true;
				JumpToTitleOfParameteUserProfile();
				break;
			}

			// Once new assets are flagged, the callback owns the dialog and polling ends.
			if (AssetBundleDLFromXML.isNewAssetLoaded) break;

			//  アセット未起動ならば起動する
			if (!NowAssetBundleCheckingOrNearTimeChecked)
			{
				// Flag and timestamp are set before the call, so the next pass is throttled even
				// if the callback has not yet run.
				NowAssetBundleCheckingOrNearTimeChecked = true;
				UtilityAssetBundleLoading.ReadyAtDefaultOrTutorial(this._ReloadAssetBundleCallback, null);
				Debug.Log("...ReloadAssetBundle called");
			}
			yield return new WaitForSeconds(LoaderSetting.instance.ASSETBUNDLE_CHECK_INTERVALTIME);
		}
	}





	//-------------------------------------------------------------------------
	//  LoadStream定義
	//		アカウント切替わり対応
	//-------------------------------------------------------------------------
	protected override ILoadStreamUserCollection<Lobby> getLSUserCollectionClass()
	{
		// The cast succeeds because collection only ever holds an LSUser_Lobby<Lobby>.
		return this.collection as ILoadStreamUserCollection<Lobby>;
	}

	private object _collection = null;
	private object collection
	{
		get
		{
			// Built once per component and reused, with this GameObject assigned.
			if (this._collection == null)
			{
				this._collection = new LSUser_Lobby<Lobby>()
				{
					gameObject = this.gameObject,
				};
			}
			return this._collection;
		}
	}
	//-------------------------------------------------------------------------

	public void CallLogSend()
	{
		// Restarting resets the 60-second wait, so repeated calls postpone the send rather than
		// stacking sends.
		this.StopCoroutine("ExecLogSend");
		this.StartCoroutine("ExecLogSend");
	}
	
	IEnumerator ExecLogSend ()
	{
		yield return new WaitForSeconds(60);
		
		// Without a logger instance the send is skipped silently.
		if (Logger.GetInstance() != null)
		{
			Logger.GetInstance().SendLog();
		}
		yield break;
	}
}


/// <summary>
/// Lists ten LoadJsons types, from gacha settings through monster master data, as the Lobby load
/// stream collection.
/// </summary>
public class LSUser_Lobby<T> : ILoadStreamUserCollection<T>
{
    public LSUser_Lobby()
    {
    }

	public override Type[] List()
	{
		return new Type[]
		{
			typeof(LoadJsons_Gachasetting),
			typeof(LoadJsons_LobbyOtherMenus),
			typeof(LoadJsons_AdvList),
			typeof(LoadJsons_AdvSubList),
			typeof(LoadJsons_QuestLastInfo),
			typeof(LoadJsons_GetDeckDataAll),
			typeof(LoadJsons_HomeCardParam),
			typeof(LoadJsons_BannerList),
			typeof(LoadJsons_TutorialSpeech),
            typeof(LoadJsons_MstMonster)
		};
	}
}
