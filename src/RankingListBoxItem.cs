/*
 * Fills one row of the ranking list. awakeControll looks up the row's labels, background, base and
 * number sprites and two card icons by child path; RankingList then calls SetRankingListBoxData
 * with a ranking entry, or SetRankingListBoxDataAvailable with a message choice for the
 * unavailable-score row. SetRankingListBoxData hides every icon sprite, sets level, name, score
 * and rank texts, and shows medal sprites for ranks 1 to 3 or a plain or own-row background
 * otherwise. The card icons take atlas and sprite name from the leader and sub-leader mstId.
 */
using UnityEngine;


//一つずつのリストのレイアウト管理
public class RankingListBoxItem : UIControllBase
{
	/// <summary>
	/// Static and overwritten by each row that awakes, so it holds only the most recent row.
	/// </summary>
	private static RankingListBoxItem mInstance;

	private UIButton 				[] btn_release;

	private UILabel 				mLabel_level_num;

	private UILabel 				mLabel_name;

	private UILabel 				mLabel_score_num;

	private UILabel 				mLabel_total;			// 総得点取得枠を増やしました。

	private UILabel 				mLabel_ranking_num;

	/// <summary>
	/// Filled in awakeControll: backgrounds red, gold, silver, bronze, other at indexes 0 to 4,
	/// bases high_base and rank_base, and number sprites 1st to 3rd.
	/// </summary>
	private UISprite				[] Icon_set_bg;
	private UISprite				[] Icon_set_base;
	private UISprite				[] Icon_set_num;

	private Transform       			mRankbg;
	private Transform       			mRank_number_bg;
	private Transform       			mRank_number;
	private Transform       			mCard01;
	private Transform       			mCard02;

	//------------------------------
	// スコア未達成時
	//------------------------------
	private UILabel	mLabel_not       = null;

	private RankingListBoxData          _rankingListBoxData;

	//********************************************
	//アイコンの変更を行う処理

	private void SetIcon( int index )
	{
		// Looks up the master monster record using the index as a string key, takes the atlas from
		// its parsed index field and the sprite from its image field.
		UISprite obj = this.getWidget<UISprite>( "icon_item" );
		if( obj )
		{
			MstMonster mm = ISettingGetter<LitJson.JsonData, MstMonster>.table( index.ToString() );

			obj.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mm.index));
			obj.spriteName = mm.image;
		}
	}

	public void SetRankingListBoxData( RankingListBoxData rankinglistboxdata, bool tab_flg = false, bool my_flg = false)
	{
		// Every call first hides all sprites of the three icon arrays, so the rank sprites set
		// below are the only ones shown.
		_rankingListBoxData = rankinglistboxdata;

		//背景初期化
			for (int i = 0; i < Icon_set_bg.Length; i++)
			{
				NGUITools.SetActive(Icon_set_bg[i].gameObject, false);
			}
			for (int i = 0; i < Icon_set_base.Length; i++)
			{
				NGUITools.SetActive(Icon_set_base[i].gameObject, false);
			}
			for (int i = 0; i < Icon_set_num.Length; i++)
			{
				NGUITools.SetActive(Icon_set_num[i].gameObject, false);
			}


		//**************************************
	    // ギルドレベル
	    //**************************************
		string levelText = string.Empty;
		if (mLabel_level_num)
		{
			levelText = string.Format("{0}", _rankingListBoxData.level );
			mLabel_level_num.text = levelText;
		}

		//**************************************
	    // プレイヤー名
	    //**************************************
		if (mLabel_name)
		{
			mLabel_name.text = _rankingListBoxData.nickname;
		}

		//**************************************
	    // スコア
	    //**************************************
		if (mLabel_score_num)
		{
			// Rank -1 shows dashes instead of the score.
			if(_rankingListBoxData.rank == -1)  //ランキング外
			{
				levelText = string.Format("----");
			}
			else
			{
				levelText = string.Format("{0}", _rankingListBoxData.score );
			}

			mLabel_score_num.text = levelText;
		}
		//**************************************
	    // 文字
	    //**************************************
		if (mLabel_total)
		{
			//累積スコアランキング
			if(tab_flg == false)
			{
				mLabel_total.text = "累積スコア";
			}
			else
			{
				mLabel_total.text = "ハイスコア";
			}
		}

		//**************************************
	    // ランキング順位
	    //**************************************
		if (mLabel_ranking_num)
		{
			//ランキング順位
			if(_rankingListBoxData.rank == 0)
			{
				levelText = string.Format("ランク外");
			}
			else if(_rankingListBoxData.rank == -1)  //ランキング外
			{
				levelText = string.Format(" 未参加");
			}
			else
			{
				levelText = string.Format("{0}th", _rankingListBoxData.rank );
			}
			// Rank 0 shows the out-of-ranking text, -1 the not-participating text, and any other
			// rank a number with th, e.g. rank 5 gives 5th.
			mLabel_ranking_num.text = levelText;

			//自分の順位は色を変えて表示
			if((_rankingListBoxData.rank != -1) && my_flg == true)
			{
				// The player's own row gets a yellow-orange rank colour unless the rank is -1;
				// every other row is set to white (0xFF / 255 is 1).
				mLabel_ranking_num.color = new Color( ( 0xFF / 255.0f ), 0.78f, 0.007f );
			}
			else
			{
				mLabel_ranking_num.color = new Color( ( 0xFF / 255.0f ), ( 0xFF / 255.0f ), ( 0xFF / 255.0f ));
			}
		}

		// Ranks 1 to 3 index the medal sprites by rank - 1 and hide the text rank; e.g. rank 2
		// shows bg_silver (Icon_set_bg[2]), high_base and the 2nd sprite. Other ranks show bg_red
		// for the player's row or bg_other, on rank_base.
		if (_rankingListBoxData.rank >= 1 && _rankingListBoxData.rank <= 3)
		{
			switch (_rankingListBoxData.rank - 1)
			{
			case 0:
				NGUITools.SetActive(Icon_set_bg[1].gameObject, true);
				NGUITools.SetActive(Icon_set_base[0].gameObject, true);
				NGUITools.SetActive(Icon_set_num[0].gameObject, true);

				if (mLabel_ranking_num)
				{
					NGUITools.SetActive(mLabel_ranking_num.gameObject, false);
				}
				break;
			case 1:
				NGUITools.SetActive(Icon_set_bg[2].gameObject, true);
				NGUITools.SetActive(Icon_set_base[0].gameObject, true);
				NGUITools.SetActive(Icon_set_num[1].gameObject, true);

				if (mLabel_ranking_num)
				{
					NGUITools.SetActive(mLabel_ranking_num.gameObject, false);
				}
				break;
			case 2:
				NGUITools.SetActive(Icon_set_bg[3].gameObject, true);
				NGUITools.SetActive(Icon_set_base[0].gameObject, true);
				NGUITools.SetActive(Icon_set_num[2].gameObject, true);

				if (mLabel_ranking_num)
				{
					NGUITools.SetActive(mLabel_ranking_num.gameObject, false);
				}
				break;
			}
		}
		else
		{
			//自分の行は色反転
			if(my_flg == true)
			{
				NGUITools.SetActive(Icon_set_bg[0].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(Icon_set_bg[4].gameObject, true);
			}
			NGUITools.SetActive(Icon_set_base[1].gameObject, true);
		}

		//**************************************
	    // アイコン
	    //**************************************
		{
			// The sprite name is the leader mstId zero-padded to four digits, e.g. 12 gives
			// chara_0012, and the atlas comes from IconResManager for the same id.
			string imageName = string.Format("chara_{0:0000}", _rankingListBoxData.inventoryLeader.mstId);
			UIAtlas atterAt = SystemBase<IconResManager>.Instance.GetChrAtlas(_rankingListBoxData.inventoryLeader.mstId);

			UISprite spr = mCard01.transform.Find("card_base").GetComponent<UISprite>();
			spr.atlas = atterAt;
			spr.spriteName = imageName;
			spr.color = Color.white;

			// Collider and button end disabled, so the card icon does not take taps.
			mCard01.GetComponent<BoxCollider>().enabled = false;
			mCard01.GetComponent<UIButton>().enabled = true;
			mCard01.GetComponent<UIButton>().enabled = false;
		}

		{
			// Same setup for the sub-leader card.
			string imageName = string.Format("chara_{0:0000}", _rankingListBoxData.inventorySubLeader.mstId);
			UIAtlas atterAt = SystemBase<IconResManager>.Instance.GetChrAtlas(_rankingListBoxData.inventorySubLeader.mstId);

			UISprite spr = mCard02.transform.Find("card_base").GetComponent<UISprite>();
			spr.atlas = atterAt;
			spr.spriteName = imageName;
			spr.color = Color.white;

			mCard02.GetComponent<BoxCollider>().enabled = false;
			mCard02.GetComponent<UIButton>().enabled = true;
			mCard02.GetComponent<UIButton>().enabled = false;
		}

	}

	//------------------------------
	//スコア未達成時セットアップ
	public void SetRankingListBoxDataAvailable( bool get_flg = false)
	{
		// Logs an error and leaves the row unchanged when no Label_not child was found.
		if (mLabel_not == null)
		{
			Debug.LogError ("Label_not is NotFound -------------------");
			return;
		}
		//累積スコアランキング文章(true)　／ ハイスコアランキング文章(false)
		if(get_flg == true)
		{
			// true selects the cumulative-score message and false the high-score message, both
			// fetched by key through Messages for the lobby.
			mLabel_not.text = Messages.get(LocationEntityBase<Lobby>.getInstance().transform, "Ranking.Event_Total_Score_Available_Ranking");
		}
		else
		{
			mLabel_not.text = Messages.get(LocationEntityBase<Lobby>.getInstance().transform, "Ranking.Event_High_Score_Available_Ranking");
		}

	}


	//------------------------------
	//初期化
	protected override void awakeControll()
	{
		// Widgets are found by path relative to this row; labels that are missing stay null and
		// the matching steps of SetRankingListBoxData skip them.
		mInstance = this;

		//**************************************
	    // レベル Level
	    //**************************************
		Transform mLevel_num = this.transform.Find("level/level_title/level_num");
		if (mLevel_num)
		{
			mLabel_level_num = mLevel_num.GetComponent<UILabel>();
		}

		//**************************************
	    // 名前
	    //**************************************
		Transform mName = this.transform.Find("name/Label_name");
		if (mName)
		{
			mLabel_name = mName.GetComponent<UILabel>();
		}

		//**************************************
	    // スコア
	    //**************************************
		Transform mScore_num = this.transform.Find("score/Label_score_num");
		if (mScore_num)
		{
			mLabel_score_num = mScore_num.GetComponent<UILabel>();
		}

		//------------------------------
		//総得点/積算スコア

		Transform mTotal = this.transform.Find("score/Label_total");
		if (mTotal)
		{
			mLabel_total = mTotal.GetComponent<UILabel>();
		}

		//------------------------------
		//ランキング順位
		Transform mRanking_num = this.transform.Find("rank_number/Label_ranking_num");
		if (mRanking_num)
		{
			mLabel_ranking_num = mRanking_num.GetComponent<UILabel>();
		}

		//**************************************
	    // ギルドアイコン（背景・枠）
	    //**************************************
		mRankbg			= this.findObject<Transform>("rankbg");
		mRank_number_bg	= this.findObject<Transform>("rank_number_bg");
		mRank_number	= this.findObject<Transform>("rank_number");
		mCard01			= this.findObject<Transform>("card_01"); //card持ち位置
		mCard02			= this.findObject<Transform>("card_02"); //card持ち位置

		Icon_set_bg		= new UISprite[5];
		Icon_set_bg[0]	= this.getWidget<UISprite>("bg_red");
		Icon_set_bg[1]	= this.getWidget<UISprite>("bg_gold");
		Icon_set_bg[2]	= this.getWidget<UISprite>("bg_silver");
		Icon_set_bg[3]	= this.getWidget<UISprite>("bg_bronze");
		Icon_set_bg[4]	= this.getWidget<UISprite>("bg_other");

		Icon_set_base	= new UISprite[2];
		Icon_set_base[0] = this.getWidget<UISprite>("high_base");
		Icon_set_base[1] = this.getWidget<UISprite>("rank_base");

		Icon_set_num	= new UISprite[3];
		Icon_set_num[0]	= this.getWidget<UISprite>("1st");
		Icon_set_num[1]	= this.getWidget<UISprite>("2nd");
		Icon_set_num[2]	= this.getWidget<UISprite>("3rd");

		//------------------------------
		//スコア未達成時
		Transform mLabel_not = this.transform.Find("Label_not");
		if (mLabel_not)
		{
			this.mLabel_not = mLabel_not.GetComponent<UILabel>();
		}
	}

	//------------------------------
	//初期化
	protected override void startControll()
	{
	}

	//------------------------------
	//更新処理
	protected override void updateControll()
	{
	}

	//------------------------------
	//リセット時等の破棄処理.
	//この時点でAwake等の一部機能が死んでいるので不要なことはしない
	protected override void destroyControll()
	{
	}
}
