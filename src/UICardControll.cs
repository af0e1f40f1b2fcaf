/*
 * Shows one card icon: its portrait, frame, rarity, type, badges and a value label, filled from
 * master data, owned-card data or a combined join record. Data enters through monsterJoin,
 * mstMonster or trnMonster. Each setter pushes values through the sprite properties and then
 * re-applies LabelParam, which rebuilds the labels in SetLabelText. Getters prefer the join
 * record's parts over the separately stored objects. In Library view mode, cards whose join lacks
 * a lib entry show a placeholder portrait and only their book number. awakeControll caches widgets
 * by name and must run before any setter. Taps and long presses are forwarded by SendMessage to a
 * target set with SetButtonMethod.
 */
using System;
using UnityEngine;

public class UICardControll : UIControllBase
{
	
	//*****仕様更新対応 start*****
    /// <summary>
    /// 表示パラメータ
    /// </summary>
    public enum LabelParamEnum
    {
        /// <summary>属性</summary>
        Attribute = 0
        /// <summary>レベル</summary>
        , Level = 1
        /// <summary>HP</summary>
        , HP = 2
        /// <summary>攻撃力</summary>
        , Attack = 3        
        /// <summary>フレンドパワー</summary>
        , FriendPower = 4
        /// <summary>レア度</summary>
        , Rare = 5
        /// <summary>価格</summary>
        , Price = 6
        /// <summary>作成日</summary>
        , CreateDate = 7
        /// <summary>No.</summary>
        , CardNo = 8
        /// <summary>アイテム数</summary>
        , Item = 9
    }
    /// <summary>
    /// Current label mode; awakeControll sets it to CardNo, and each data setter re-applies it so
    /// the labels follow new data.
    /// </summary>
    private LabelParamEnum _labelparam;

    /// <summary>
    /// カードの状態
    /// </summary>
    public enum StateSprite
    {
        /// <summary>表示なし</summary>
        None,
        /// <summary>原画解放</summary>
        text_special_effect,
        /// <summary>進化可能</summary>
        text_evolution_possible,
        /// <summary>装着中</summary>
        text_during_use,
        /// <summary>新規</summary>
        text_during_new
    }

    /// <summary>
    /// カード見た目状態
    /// </summary>
    public enum ViewMode
    {
        /// <summary>通常状態</summary>
        Normal
        /// <summary>カード図鑑用状態</summary>
        , Library
    }
    /// <summary>
    /// Read by SpriteName, SetLabelText and monsterJoinSub; changing it only takes effect through
    /// SetViewMode or a later data set.
    /// </summary>
    private ViewMode _viewmode = ViewMode.Normal; 
	//*****仕様更新対応 end*****
	
	
	private MonsterJoin _monsterJoin = null;
	
	
    /// <summary>
    /// Used only when no join record supplies the matching part; see the mstMonster and trnMonster
    /// getters.
    /// </summary>
    private MstMonster _mstMonster = null;
    private TrnMonster _trnMonster = null;

    private UIButton[] buttons;

    private UISprite spriteIcon;
    private UISprite spriteRare;
    private UISprite spriteFrame;
    private UISprite spriteNew;
    private UISprite spriteFavorite;
    //ライブラリフラグ用
    private UISprite spriteState_01;
    private UISprite spriteType;

    //ラベル設定用

    private GameObject gobjLabel;
    private UILabel label;
    private UILabel base_text;
    //name_item設定用
    private UILabel label_item;
    private UILabel Label_item_num;

    //表示切替時に退避するオブジェクト
    private ECC_DisplayAlternately eccDisplayAlternately;
    private GameObject label_base;
    private GameObject rare_base;
    private GameObject item_base;

    /// <summary>
    /// Cached values: _type is read by Attribute and _num by the Item label mode.
    /// </summary>
    private int _rare = 0;
    private int _type = 0;
    private int _attribute = 0;
    private int _num = 0;

    private bool _use = false;

    /// <summary>
    /// Holds the flag last passed to SetButtonEnable.
    /// </summary>
    public bool _isSelect = false;

    //ボタン押下時の通知先
    private GameObject buttonTarget;
    private string clickMethod;
    private string longpressMethod;

    /// <summary>
    /// カードアイコンのアトラス
    /// </summary>
    public UIAtlas Atlas
    {
        // The setter ignores assignments; the atlas can only change through SpriteName.
        get
        {
            if (spriteIcon) return spriteIcon.atlas;
            return null;
        }
        set
        { }
    }

    /// <summary>
    /// カードアイコンの画像
    /// </summary>
    /// 
    private string SpriteName
    {
        get
        {
            if (spriteIcon) return spriteIcon.spriteName;
            return string.Empty;
        }
        // Picks the atlas before setting the sprite name. Outside Library mode it parses
        // mstMonster.index as an int, e.g. "12" selects atlas 12. In Library mode with a join that
        // lacks lib it selects atlas 0. A null value skips the atlas change but still sets the
        // name.
        set
        {
            if (spriteIcon)
            {
				//*****仕様更新対応 start*****
				if (value != null && mstMonster != null)
				{
				    if (_viewmode != ViewMode.Library) 
				    {
				        spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstMonster.index));
				    }
				    else if (_viewmode == ViewMode.Library && _monsterJoin != null)
				    {
				        if (_monsterJoin.lib != null)
				        {
				            spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstMonster.index));
				        }
				        else
				        {
				            spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(0);
				        }
				    }
				    else if (_viewmode == ViewMode.Library && _mstMonster != null)
				    {
				        spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstMonster.index));
				    }
				}
				spriteIcon.spriteName = value;
                SetButtonSetting(spriteIcon);
                //*****仕様更新対応 end*****
            }
        }
    }

    /// <summary>
    /// The sprite name is the enum member's name, so the atlas needs sprites named like the
    /// members; None hides the sprite instead.
    /// </summary>
    public StateSprite StateSprite01
    {
        set
        {

            if (spriteState_01 != null)
            {
                if (value == StateSprite.None)
                {
                    NGUITools.SetActive(spriteState_01.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(spriteState_01.gameObject, true);
                    spriteState_01.spriteName = value.ToString();
                }
            }
        }
    }

    public string LabelText
    {
        get
        {
            if (label)
            {
                return label.text;
            }
            return string.Empty;
        }
        set
        {
            if (label)
            {
                label.text = value;
            }
        }
    }

    public string BaseText
    {
        get
        {
            if (base_text)
            {
                return base_text.text;
            }
            return string.Empty;
        }
        set
        {
            if (base_text)
            {
                base_text.text = value;
            }
        }
    }

    /// <summary>
    /// 属性
    /// </summary>
    public int Attribute
    {
        set
        {
            // Reads _type, so CardType must be set before Attribute; both data setters keep that
            // order.
            if (spriteFrame)
            {
                //表示されていなかった理由
                //マスタデータと実データで属性と地域(と使用済みフラグ)の扱いが違った
                //マスタデータではオブジェクトタイプを使い果たしているためカードの所在を表すのは属性のみ
                //しかしカード取得した段階での実データではモンスターオブジェクト以外になる可能性がある
                //そのためそのままでは地域が属性と入れ替わり不明なままであった
                if (_type == 8) {
                    // Type 8 ignores the given value and uses key 1001. Any key missing from
                    // attribute_sprite becomes -1, and that key must exist in the table.
                    _attribute = 1001;
                } else {
                    _attribute = value;
                }
                if (!mstDefines.attribute_sprite.ContainsKey(_attribute))
                {
                    _attribute = -1;
                }

                spriteFrame.spriteName = mstDefines.attribute_sprite[_attribute];
                SetButtonSetting(spriteFrame);
            }
        }
    }

    public int Rare
    {
        set
        {
            if (spriteRare != null)
            {
                _rare = value;
                // Zero or negative rarity is shown as rarity 3, e.g. Rare = 0 looks up
                // rare_sprite[3].
                if (_rare <= 0)
                {
                    _rare = 3;
                }
                spriteRare.spriteName = mstDefines.rare_sprite[_rare];
                SetButtonSetting(spriteRare);
            }
        }
    }

    public int CardType
    {
        set
        {
            if (spriteType != null)
            {
                _type = value;
                
                // Out-of-range types fall back to 0, e.g. with 5 entries a value of 7 or -1 shows
                // card_type_sprite[0].
                if (_type < 0 || mstDefines.card_type_sprite.Count <= _type)
                {
                    _type = 0;
                }
                
                spriteType.spriteName = mstDefines.card_type_sprite[_type];
                SetButtonSetting(spriteType);
            }
        }
    }


    // 新しく入手したか
    public bool New
    {
        // New and Use share spriteNew, so setting New always switches the badge to the new-card
        // sprite, even when false hides it.
        set
        {
            if (spriteNew)
            {
                NGUITools.SetActive(spriteNew.gameObject, value);
                spriteNew.spriteName = StateSprite.text_during_new.ToString();
            }
        }
    }

    //使用中か
    public bool Use
    {
        get { return _use; }
        set
        {
            // Only true has an effect: Use = false leaves the badge and _use unchanged.
            if (spriteNew && value)
            {
                NGUITools.SetActive(spriteNew.gameObject, value);
                spriteNew.spriteName = StateSprite.text_during_use.ToString();
                _use = value;
            }
        }
    }

    // お気に入り
    public bool Favorite
    {
        get
        {
            if (spriteFavorite)
            {
                // Counts as a favourite only when the sprite component is enabled and its
                // GameObject is active itself.
                return spriteFavorite.enabled && spriteFavorite.gameObject.activeSelf == true;
            }

            return false;
        }
        set
        {
            if (spriteFavorite)
            {
                NGUITools.SetActive(spriteFavorite.gameObject, value);
            }
        }
    }

	//*****仕様更新対応 start*****   
    public MonsterJoin monsterJoin
    {
        get
        {
            return _monsterJoin;
        }
        // Setting the join record redraws the whole card, including the new-card badge.
        set
        {
            _monsterJoin = value; 
            monsterJoinSub(true);
        }
    }
    
    public MonsterJoin monsterJoinNotUpdateNew
    {
        // Same redraw as monsterJoin, but the new-card badge keeps its current state.
        set
        {
            _monsterJoin = value; 
            monsterJoinSub(false);
        }
    }
    
	//*****仕様更新対応 end*****   

    public MstMonster mstMonster
    {
        // Order of preference: the join's master record, then the stored _mstMonster, else null.
        get
        {
			//*****仕様更新対応 start*****                
            if (_monsterJoin != null && _monsterJoin.mst != null) {
                return _monsterJoin.mst;
            }
			//*****仕様更新対応 end*****                
            else if (_mstMonster != null) {
                return _mstMonster;
            } else {
                return null;
            }
        }
        // Assigning null only clears the stored reference; the sprites and labels keep their
        // previous values.
        set
        {
            _mstMonster = value;
            if (_mstMonster != null)
            {
			    //*****仕様更新対応 start*****                
				SpriteName = _mstMonster.image;
                //*****仕様更新対応 end* 
                Rare = _mstMonster.chara_rare;
                CardType = _mstMonster.card_type;
                Attribute = _mstMonster.chara_element;
                
			    //*****仕様更新対応 start*****                
                //カード図鑑のみ表示を切り替える処理のため
                //表示処理時にカードリスト画面かカード図鑑かを設定する必要がある
                LabelParam = _labelparam;
			    //*****仕様更新対応 end*****                	
            }
        }
    }

    public TrnMonster trnMonster
    {
        get
        {
			//*****仕様更新対応 start*****                
            if (_monsterJoin != null && _monsterJoin.trn != null) {
                return _monsterJoin.trn;
            }
            return _trnMonster;
			//*****仕様更新対応 end*****                
        }
        set
        {
            _trnMonster = value;
            if (_trnMonster != null)
            {
                // Looks the master record up by the owned card's mstId and assigns it through
                // mstMonster, which triggers the full redraw.
                mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table(_trnMonster.mstId);
            }
            else
            {
                mstMonster = null;
            }
        }
    }

    public MstDefines mstDefines
    {
        get
        {
            return MstDefinesGetter.GetCommon();
        }
    }
    
    
    /// <summary>
    /// 表示パラメータ取得・設定
    /// </summary>
    /// <value>The label param.</value>
    public LabelParamEnum LabelParam
    {
        get
        {
            return this._labelparam;
        }
        set
        {
            this._labelparam = value;
            // Every assignment rebuilds the labels, even when the value is unchanged.
            SetLabelText (this._labelparam);
        }
    }

    public int Num
    {
        get
        {
            return this._num;
        }
        set
        {
            this._num = value;
            // Updates the count label immediately; the Item label mode also reads _num.
            if (Label_item_num)
            {
                Label_item_num.text = this._num.ToString();
            }
        }
    }

    public void SetVisible(bool visible)
    {
        // Applies to every widget in _widgetArr, regardless of which widgets show data.
        Array.ForEach(_widgetArr, delegate(UIWidget obj)
        {
            obj.enabled = visible;
        });
    }

    public void SetButtonEnable(bool flag)
    {
        if (buttons != null)
        {
            Array.ForEach(buttons, delegate(UIButton obj)
            {
                // Each button gets the inverted value first and then the requested one.
                obj.isEnabled = !flag;
                obj.isEnabled = flag;
            });
            this._isSelect = flag;
        }
    }

    /// <summary>
    /// タップ・長押し時に呼び出す通知先とメソッドを設定する
    /// </summary>
    public void SetButtonMethod(GameObject target, string clickmethod, string longpressmethod)
    {
        buttonTarget = target;
        clickMethod = clickmethod;
        longpressMethod = longpressmethod;
    }

    /// <summary>
    /// 見た目状態を設定して表示を更新する
    /// </summary>
    public void SetViewMode(ViewMode mode)
    {
        // Redraws under the new mode. With only master data it re-assigns mstMonster. Otherwise it
        // self-assigns monsterJoin, which runs monsterJoinSub with badge refresh, or shows
        // placeholders when the join is null.
        _viewmode = mode;
        if (_monsterJoin == null && _mstMonster != null)
        {
            mstMonster = _mstMonster;
            return;
        }
        monsterJoin = monsterJoin;
    }

    /// <summary>
    /// 最大レベルに達しているか
    /// </summary>
    public bool CheckMaxLevel()
    {
        if (mstMonster != null && trnMonster != null)
        {
            // True when the owned level has reached the cap that CalcMaxLv derives from the master
            // index and the limit-break count.
            return trnMonster.level >= UtilityGame.CalcMaxLv(mstMonster.index, trnMonster.limitbreakCount);
        }
        return false;
    }

    /// <summary>
    /// 表示範囲(x,y:中心 z,w:幅)の外にあるカードは描画しない
    /// </summary>
    private void SetCardVisible(Vector4 vec4)
    {
        float centerX = vec4.x;
        float centerY = vec4.y;
        float rangeX = vec4.z;
        float rangeY = vec4.w;
        Vector3 pos = transform.localPosition;
        // A widget is hidden when its distance from the centre exceeds the range on either axis,
        // e.g. vec4 (0,0,100,50) with position (120,10) gives 120 > 100, so every widget is
        // disabled.
        if (rangeX < Mathf.Abs(centerX - pos.x) || rangeY < Mathf.Abs(centerY - pos.y))
        {
            Array.ForEach(_widgetArr, delegate(UIWidget obj)
            {
                obj.enabled = false;
            });
        }
        else
        {
            Array.ForEach(_widgetArr, delegate(UIWidget obj)
            {
                obj.enabled = true;
            });
        }
    }

    private string GetCardInfoText(string param)
    {
        // Missing keys give an empty caption instead of throwing.
        if (mstDefines.card_info.ContainsKey(param))
        {
            return mstDefines.card_info[param];
        }
        return string.Empty;
    }

    /// <summary>
    /// 表示パラメータに合わせてラベルを設定する
    /// </summary>
    private void SetLabelText(LabelParamEnum param)
    {
        // A join without a lib entry in Library mode shows only the book number and skips the
        // item-panel handling below.
        if (_monsterJoin != null && _monsterJoin.lib == null && _viewmode == ViewMode.Library)
        {
            //図鑑で未取得のカード
            if (mstMonster != null)
            {
                BaseText = GetCardInfoText(LabelParamEnum.CardNo.ToString());
                LabelText = mstMonster.chara_book_id;
            }
            else
            {
                BaseText = GetCardInfoText(string.Empty);
                LabelText = "?";
            }
        }
        else
        {
            if (trnMonster != null)
            {
                switch (param)
                {
                    // Level also handles every unlisted mode, so Attribute, Rare, CreateDate and
                    // Item all show the owned level here.
                    case LabelParamEnum.Level:
                    default:
                        LabelText = trnMonster.level.ToString();
                        BaseText = GetCardInfoText(LabelParamEnum.Level.ToString());
                        break;
                    case LabelParamEnum.Attack:
                        LabelText = trnMonster.attack.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.HP:
                        LabelText = trnMonster.hitPoint.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.FriendPower:
                        LabelText = trnMonster.killpower.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.Price:
                        LabelText = trnMonster.price.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.CardNo:
                        // With no master record, the caption changes but the previous LabelText
                        // stays.
                        if (mstMonster != null)
                        {
                            LabelText = mstMonster.chara_book_id;
                        }
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                }
            }
            else if (mstMonster != null)
            {
                switch (param)
                {
                    // Without owned data, CreateDate and every unlisted mode show the book number.
                    case LabelParamEnum.CreateDate:
                    case LabelParamEnum.CardNo:
                    default:
                        LabelText = mstMonster.chara_book_id;
                        BaseText = GetCardInfoText(LabelParamEnum.CardNo.ToString());
                        break;
                    case LabelParamEnum.Attack:
                        LabelText = mstMonster.chara_mini_atk.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.FriendPower:
                        LabelText = mstMonster.chara_mini_ap1.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.HP:
                        LabelText = mstMonster.chara_mini_hp.ToString();
                        BaseText = GetCardInfoText(param.ToString());
                        break;
                    case LabelParamEnum.Price:
                        BaseText = GetCardInfoText(param.ToString());
                        // The price is computed from the master's sell_base with 1 as the first
                        // argument to CalcSellPrice.
                        LabelText = UtilityGame.CalcSellPrice(1, mstMonster.sell_base).ToString();
                        break;
                }
            }

            // Both branches dereference label_item, Label_item_num, eccDisplayAlternately,
            // item_base and spriteType, so awakeControll must have found all of them. Only
            // non-Item modes enable the alternating display.
            if (param != LabelParamEnum.Item)
            {
                label_item.text = string.Empty;
                Label_item_num.text = string.Empty;
                eccDisplayAlternately.enabled = true;
                item_base.SetActive(false);
                spriteType.enabled = true;
            }
            else
            {
                label_item.text = string.Empty;
                Label_item_num.text = _num.ToString();
                eccDisplayAlternately.enabled = false;
                label_base.SetActive(false);
                rare_base.SetActive(false);
                item_base.SetActive(true);
                spriteType.enabled = false;
            }

            // With no data at all, these placeholders overwrite whatever the switch wrote.
            if (mstMonster == null && trnMonster == null)
            {
                BaseText = GetCardInfoText(string.Empty);
                LabelText = "?";
            }
        }
    }

    private void UpdateCardFavoriteMark()
    {
        if (_monsterJoin != null && _monsterJoin.trn != null && spriteFavorite != null)
        {
            NGUITools.SetActive(spriteFavorite.gameObject, monsterJoin.trn.locked);
        }
    }

    private void UpdateCardNewMark()
    {
        // The badge is only touched while it shows the new-card sprite, so an in-use badge is not
        // hidden by isNew.
        if (_monsterJoin != null && _monsterJoin.trn != null && spriteNew != null && spriteNew.spriteName == StateSprite.text_during_new.ToString())
        {
            NGUITools.SetActive(spriteNew.gameObject, monsterJoin.trn.isNew);
        }
    }

    private void OnCardClick()
    {
        if (buttonTarget && !string.IsNullOrEmpty(clickMethod))
        {
            // Sends this component as the argument, so the receiver can read the card's data.
            buttonTarget.SendMessage(clickMethod, this);
        }
    }

    private void OnCardLongPress()
    {
        if (buttonTarget && !string.IsNullOrEmpty(longpressMethod))
        {
            buttonTarget.SendMessage(longpressMethod, this);
        }
    }

    private void monsterJoinSub(bool setNew)
    {
        // Order matters: portrait, rarity, type, then attribute, because Attribute reads _type set
        // by CardType.
        if (_monsterJoin != null && _monsterJoin.mst != null)
        {
            if (_monsterJoin.lib != null || _viewmode != ViewMode.Library)
            {
                SpriteName = _monsterJoin.mst.image;
            }
            else
            {
                // A join without a lib entry in Library mode gets this fixed placeholder portrait.
                SpriteName = "chara_0000";
            }
            Rare = _monsterJoin.mst.chara_rare;
            CardType = _monsterJoin.mst.card_type;
            Attribute = _monsterJoin.mst.chara_element;
            LabelParam = _labelparam;

            if (_monsterJoin.trn != null)
            {
                Favorite = monsterJoin.trn.locked;
                if (setNew)
                {
                    New = _monsterJoin.trn.isNew;
                }
            }
            else
            {
                Favorite = false;
                New = false;
            }
        }
        else
        {
            // Placeholder state: a null name keeps the current atlas. CardType 0 runs before
            // Attribute, so the type-8 case cannot apply.
            SpriteName = null;
            Rare = 1;
            CardType = 0;
            Attribute = 0;
            LabelParam = _labelparam;
            Favorite = false;
            New = false;
        }
    }

    protected override void awakeControll()
    {
        // Default label mode before any data arrives; SetLabelText will show the book number.
        _labelparam = LabelParamEnum.CardNo;

        spriteIcon = getWidget<UISprite>("card_base");
        spriteFrame = getWidget<UISprite>("card_frame");
        spriteRare = getWidget<UISprite>("rare");
        spriteNew = getWidget<UISprite>("state_02");
        spriteFavorite = getWidget<UISprite>("favorite");
        spriteState_01 = getWidget<UISprite>("state_01");
        spriteType = getWidget<UISprite>("type");

        // The sprite component is enabled but its object is deactivated, so later code can show
        // the badge with NGUITools.SetActive alone.
        if (spriteNew != null)
        {
            spriteNew.enabled = true;
            NGUITools.SetActive(spriteNew.gameObject, false);
        }
        if (spriteFavorite != null)
        {
            spriteFavorite.enabled = true;
            NGUITools.SetActive(spriteFavorite.gameObject, false);
        }
        if (spriteState_01 != null)
        {
            spriteState_01.enabled = true;
            NGUITools.SetActive(spriteState_01.gameObject, false);
        }

        label = getWidget<UILabel>("Label");
        if (label != null)
        {
            label.text = "?";
        }
        base_text = getWidget<UILabel>("base_text");
        if (base_text != null)
        {
            base_text.text = string.Empty;
        }
        label_item = getWidget<UILabel>("Label_item");
        if (label_item != null)
        {
            label_item.text = "?";
        }
        Label_item_num = getWidget<UILabel>("Label_item_num");
        if (Label_item_num != null)
        {
            Label_item_num.text = "0";
        }

        // Only UIButton components on this object itself are collected for SetButtonEnable.
        buttons = GetComponents<UIButton>();
        AddEventTrigger(gameObject, this, "OnCardClick", "onClick");
        AddEventTrigger(gameObject, this, "OnCardLongPress", "onLongPress");

        eccDisplayAlternately = GetComponentInChildren<ECC_DisplayAlternately>();
        // transform.Find returns null for a missing child, so these lines throw unless Label, rare
        // and Label_item exist as direct children.
        label_base = transform.Find("Label").gameObject;
        rare_base = transform.Find("rare").gameObject;
        item_base = transform.Find("Label_item").gameObject;
        _num = 0;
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
}
