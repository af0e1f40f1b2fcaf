/*
 * Shows one card's details (number, name, card art, background and favorite toggle) and sends
 * server requests about it. Assigning monsterJoin drives everything: the setter calls
 * UpdateParamView, which fills the labels and sprites and shows or hides the favorite button. For
 * a card still marked new, it also configures a request component that clears that mark. The
 * favorite button and the new-flag update each attach a LoadJsons component whose onError and
 * onFinish callbacks come back here. An error callback sets a flag that the finish callback then
 * reads to choose between an error path and refreshing every TrnMonsterListBase in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using static ChrDefine;

public class CardDetailBase : UIControllBase
{
    /// <summary>
    /// Set by OnSetLockInventoryError and cleared when a new favorite request is configured;
    /// OnSetLockInventory reads it to pick the error or success path.
    /// </summary>
    private bool isSetLockInventoryError = false;
    /// <summary>
    /// Same pattern for the new-flag request: set by its error callback, cleared in
    /// ReqUpdateInventoryNewFlag and read in OnUpdateInventoryNewFlag.
    /// </summary>
    private bool isUpdateInventoryNewFlagError = false;

    protected MstDefines mstDefines { get { return MstDefinesGetter.GetCommon(); } }

    /// @brief UI系
    protected CardUpWindow cardUpWindow;
    protected UIButton btn_back;
    protected UIButton btn_card;
    protected Transform favorites_btn;
    protected UIButton tub_01;
    protected UIButton tub_02;
    protected UIButton tub_03;
    protected UISprite card_sprite;
    protected UILabel card_num;
    protected UILabel chara_name;
    protected UISprite wall;

    /// @brief パラメータ
    protected MonsterJoin _monsterJoin;
    public MonsterJoin monsterJoin
    {
        get
        {
            return _monsterJoin;
        }
        set
        {
            // Stored first because UpdateParamView and its helpers read the field; assigning null
            // still runs them, and each helper then skips or hides its part.
            _monsterJoin = value;
            UpdateParamView();
        }
    }

    private UnityEngine.GameObject backbuttonTarget;
    private string backbuttonMethod;


    protected override void awakeControll()
    {
        btn_back = getWidgetContainer<UIButton>("btn_back");
        btn_card = getWidgetContainer<UIButton>("card");
        favorites_btn = transform.Find("favorites_btn");
        card_sprite = getWidget<UISprite>("card_sprite");
        wall = getWidget<UISprite>("wall");
        card_num = getWidget<UILabel>("card_num");
        chara_name = getWidget<UILabel>("chara_name");
        tub_01 = getWidgetContainer<UIButton>("tub_01");
        tub_02 = getWidgetContainer<UIButton>("tub_02");
        tub_03 = getWidgetContainer<UIButton>("tub_03");

        if (btn_back != null)
            AddEventTrigger(btn_back.gameObject, this, "OnBackButton", "onClick");
        if (btn_card != null)
            AddEventTrigger(btn_card.gameObject, this, "OnCardButton", "onClick");
        if (favorites_btn != null)
            AddEventTrigger(favorites_btn.gameObject, this, "OnFavoritesButton", "onClick");

        if (tub_01 != null)
            AddEventTrigger(tub_01.gameObject, this, "OnTub", "onClick");

        if (tub_02 != null)
            AddEventTrigger(tub_02.gameObject, this, "OnTub", "onClick");

        if (tub_03 != null)
            AddEventTrigger(tub_03.gameObject, this, "OnTub", "onClick");

        // The favorite button is shown by default; SetFavotiteButtonAppear must be called before
        // monsterJoin is assigned, since SetFavoriteButton reads this flag only during that
        // update.
        appearFavorite = true;
    }
    protected override void startControll()
    {
    }
    protected override void updateControll()
    {
    }
    protected override void destroyControll()
    {
    }

    /// @brief 自分を表示状態にする
    /// @param flag true=表示/false=非表示
    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
		if (flag)
		{
			// Showing the detail hides the lobby footer; OnBackButton shows it again.
			LobbyFooterController.SetVisibilty(false);
		}
	}

    /// @brief 戻るボタンにクリック処理を設定する
    /// @param target クリック時に呼ばれるメソッドのオブジェクト
    /// @param clickmethod クリック時に呼ばれるメソッド
    public void SetBackButtonMethod(UnityEngine.GameObject target, string clickmethod)
    {
        // Stored for OnBackButton, which forwards the click by SendMessage to this object and
        // method name; with no target or an empty name the back button does nothing.
        backbuttonTarget = target;
        backbuttonMethod = clickmethod;
    }
    bool appearFavorite;

    public void SetCardUpWindow(CardUpWindow window)
    {
        cardUpWindow = window;
    }

    public void SetFavotiteButtonAppear(bool bl)
	{
        appearFavorite = bl;
	}

    private void CommunicationDialog()
    {
    }

    protected void SetCharaName(MonsterJoin mj)
    {
        if (chara_name != null && mj != null && mj.mst != null)
        {
            // The book id string is parsed and zero-padded to four digits, e.g. "42" becomes
            // "No.0042"; int.Parse throws if the id is not numeric.
            card_num.text = string.Format("No.{0:0000}", int.Parse(mj.mst.chara_book_id));
            chara_name.text = mj.mst.name;
        }
    }

    protected void SetCharaSprite(MonsterJoin mj)
    {
        if (mj != null && mj.mst != null)
        {
            if (card_sprite != null)
            {
                SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(mj.mst.index), card_sprite, null);
                SetButtonSetting(card_sprite);
            }
            // The background depends on rarity, element, card type and limit-break count; a card
            // with no trn data is drawn with 0 limit breaks.
            UtilityGame.setCardBG(gameObject, mj.mst.chara_rare, mj.mst.chara_element, mj.mst.card_type, mj.trn != null ? mj.trn.limitbreakCount : 0);
        }
    }

    protected void SetFavoriteButton(MonsterJoin mj)
    {
        Debug.Log(appearFavorite);
        if (favorites_btn != null)
        {
            // Shown only for a card with trn data while appearFavorite is true; every UIToggle on
            // the button and its children mirrors trn.locked.
            if (mj != null && mj.trn != null && appearFavorite)
            {
                NGUITools.SetActive(favorites_btn.gameObject, true);
                var toggles = favorites_btn.GetComponents<UIToggle>();
                if (toggles != null)
                {
                    foreach (var toggle in toggles)
                    {
                        toggle.value = mj.trn.locked;
                    }
                }
                var children = favorites_btn.GetComponentsInChildren<UIToggle>();
                foreach (var child in children)
                {
                    child.value = mj.trn.locked;
                }
            }
            else
            {
                NGUITools.SetActive(favorites_btn.gameObject, false);
            }
        }
    }

    protected void ReqUpdateInventoryNewFlag()
    {
        if ((monsterJoin == null) || (monsterJoin.trn == null) || !monsterJoin.trn.isNew)
            return;
        {
            // Any earlier request component of this type is destroyed before a new one is added.
            var j = gameObject.GetComponent<LoadJsons_UpdateInventoryNewFlag>();
            if (j != null)
                Destroy(j);
        }
        LoadJsons_UpdateInventoryNewFlag json = gameObject.AddComponent<LoadJsons_UpdateInventoryNewFlag>();
        json.onError = OnUpdateInventoryNewFlagError;
        json.onFinish = OnUpdateInventoryNewFlag;
        // The id list is cleared so this request carries one id, the current card's
        // userInventoryId.
        json.user_inventory_ids.Clear();
        json.user_inventory_ids.Add(monsterJoin.trn.userInventoryId);

        CommunicationDialog();

        // The error flag is reset for the new request so an earlier failure does not decide this
        // result.
        isUpdateInventoryNewFlagError = false;
    }

    //--------------------------------------------------------------------
    // イベント
    //--------------------------------------------------------------------

    /// @brief onClickイベント: 戻るボタン
    protected virtual void OnBackButton()
    {
        // Unity's object test treats a destroyed target as missing, so the click then does
        // nothing.
        if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			backbuttonTarget.SendMessage(backbuttonMethod);
			LobbyFooterController.SetVisibilty(true);
        }
    }

    protected virtual void OnTub()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
    }

    /// @brief onClickイベント: カードボタン
    protected virtual void OnCardButton()
    {
        if (cardUpWindow != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            cardUpWindow.SetView(true);
            cardUpWindow.monsterJoin = monsterJoin;
        }
    }

    /// @brief onClickイベント: お気に入りボタン
    protected virtual void OnFavoritesButton()
    {
        if ((monsterJoin == null) || (monsterJoin.trn == null))
            return;
        {
            var j = gameObject.GetComponent<LoadJsons_SetLockInventory>();
            if (j != null)
                Destroy(j);
        }
        LoadJsons_SetLockInventory json = gameObject.AddComponent<LoadJsons_SetLockInventory>();
        json.onError = OnSetLockInventoryError;
        json.onFinish = OnSetLockInventory;
        json.user_inventory_id = monsterJoin.trn.userInventoryId;
        // Sends the opposite of the current lock state: a locked card sends 0 and an unlocked one
        // sends 1.
        json.lock_flag = monsterJoin.trn.locked ? 0 : 1;

        CommunicationDialog();

        isSetLockInventoryError = false;

        SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
    }

    /// @brief 表示情報更新
    protected virtual void UpdateParamView()
    {
        SetCharaName(_monsterJoin);
        SetCharaSprite(_monsterJoin);
        SetFavoriteButton(_monsterJoin);
        ReqUpdateInventoryNewFlag();
    }
    /// @brief お気に入り設定のエラー受信処理
    protected virtual void OnSetLockInventoryError()
    {
        isSetLockInventoryError = true;
    }

    /// @brief お気に入り設定受信処理
    protected virtual void OnSetLockInventory()
    {
        if (isSetLockInventoryError)
        {
            // The localized message is split on commas: parts 0 and 1 go to the dialog and part 2
            // becomes the submit button text, so the message needs at least three parts or
            // indexing throws.
            string[] strs = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "CardDetail.ErrorFavorite").Split(',');
            if (strs != null)
            {
                var customs = new Dictionary<DialogController.selector, DialogController.Customize>();
                customs.Add(DialogController.selector.submit, new DialogController.Customize() { text = strs[2], action = () => { DialogController.setActive(false); } });

                DialogController.setActive(new string[] { strs[0], strs[1] }, customs);
            }
            else
                DialogController.setActive(false);

        }
        else
        {
            if ((monsterJoin == null) || (monsterJoin.trn == null))
                return;

            // On success every TrnMonsterListBase in the scene refreshes its favorite display,
            // then the dialog is closed.
            var objs = GameObject.FindObjectsOfType<TrnMonsterListBase>();
            if (objs != null)
            {
                foreach (var obj in objs)
                {
                    obj.UpdateCardFavorite();
                }
            }
            DialogController.setActive(false);
        }
    }
    /// @brief 新規ゲット通知エラー受信処理
    protected virtual void OnUpdateInventoryNewFlagError()
    {
        isUpdateInventoryNewFlagError = true;
    }

    /// @brief 新規ゲット通知受信処理
    protected virtual void OnUpdateInventoryNewFlag()
    {
        // Both paths close the dialog; only success asks every TrnMonsterListBase to refresh its
        // new-card marks, and only while monsterJoin still has trn data.
        if (isUpdateInventoryNewFlagError)
        {
            DialogController.setActive(false);
        }
        else
        {
            if ((monsterJoin != null) && (monsterJoin.trn != null))
            {
                var objs = GameObject.FindObjectsOfType<TrnMonsterListBase>();
                foreach (var obj in objs)
                {
                    obj.UpdateCardNewFlag();
                }
            }
            DialogController.setActive(false);
        }
    }
}
