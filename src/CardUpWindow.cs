/*
 * Shows an enlarged card in its own window: assigning monsterJoin redraws the full card art, an
 * element background at a rarity tier and a rarity medal. The back button and the card itself both
 * play the cancel sound and hide the window. Create instantiates a prefab and attaches this
 * component, returning null when no prefab is given.
 */
using UnityEngine;
using static ChrDefine;

/// @brief ウィンドウ展開時のカードUI
public class CardUpWindow : UIControllBase
{
    private UIButton btn_back;
    private UIButton card;
    private UISprite card_sprite;
    private UISprite bg_sprite;
    private UISprite medal_sprite;    private UnityEngine.GameObject receiverObject;
    private MonsterJoin _monsterJoin;
    public MonsterJoin monsterJoin
    {
        get
        {
            return _monsterJoin;
        }
        set
        {
            // Stored before redrawing, since SetCharaSprite receives this value; null leaves all
            // sprites as they were.
            _monsterJoin = value;
            UpdateParamView();
        }
    }

    private void OnBackButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        SetView(false);
    }

    private void OnCardButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        SetView(false);
    }

    //--------------------------------------------------------------------
    // パラメータ更新
    //--------------------------------------------------------------------

    private void UpdateParamView()
    {
        SetCharaSprite(_monsterJoin);
    }

    private void SetCharaSprite(MonsterJoin mj)
    {
        if (card_sprite != null && mj != null && mj.mst != null)
        {
            SystemBase<CardResManager>.Instance.SetupAtlasFull(int.Parse(mj.mst.index), card_sprite, null);
            SetButtonSetting(card_sprite);
        }
        if (bg_sprite != null && mj != null && mj.mst != null)
        {
            // Rarity maps to a background tier: 5 or more gives 4, 4 gives 3, 3 gives 2, anything
            // lower gives 1.
            int bg_level = 1;
            if (mj.mst.chara_rare >= 5)
                bg_level = 4;
            else if (mj.mst.chara_rare >= 4)
                bg_level = 3;
            else if (mj.mst.chara_rare >= 3)
                bg_level = 2;

            // The file name combines element and tier, e.g. a SKILL card of rarity 4 loads
            // "cardbg_trick_03"; an element outside these three cases leaves the background
            // unchanged.
            switch ((eElement)mj.mst.chara_element)
            {
                case eElement.SPIRIT: /*心*/
                    string fname_heart = string.Format("cardbg_heart_{0:d2}", bg_level);
                    bg_sprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", fname_heart);
                    bg_sprite.spriteName = fname_heart;
                    break;
                case eElement.SKILL: /*技*/
                    string fname_trick = string.Format("cardbg_trick_{0:d2}", bg_level);
                    bg_sprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", fname_trick);
                    bg_sprite.spriteName = fname_trick;
                    break;
                case eElement.BODY: /*体*/
                    string fname_body = string.Format("cardbg_body_{0:d2}", bg_level);
                    bg_sprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", fname_body);
                    bg_sprite.spriteName = fname_body;
                    break;
            }
        }
		
        if (medal_sprite != null && mj != null && mj.mst != null)
        {
            // Rarity is clamped to 0..5 before building a four-digit name, so rarity 7 loads
            // "chara_bg_0005" and rarity -1 loads "chara_bg_0000".
            int rare = Mathf.Clamp(mj.mst.chara_rare, 0, 5);
            string fname_medal = string.Format("chara_bg_{0:d4}", rare);
            medal_sprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("CardBgAtlas", fname_medal);
            medal_sprite.spriteName = fname_medal;
        }

    }

    protected override void awakeControll()
    {
        btn_back = getWidgetContainer<UIButton>("btn_back");
        if (btn_back != null)
            LPDNGUI.AddEventTrigger(btn_back.gameObject, this, "OnBackButton", "onClick");

        card = getWidgetContainer<UIButton>("card");
        if (card != null)
            LPDNGUI.AddEventTrigger(card.gameObject, this, "OnCardButton", "onClick");

        card_sprite = getWidget<UISprite>("card_sprite");
        bg_sprite = getWidget<UISprite>("bg");
        medal_sprite = getWidget<UISprite>("medal_sprite");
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


    /// @brief カードUIを表示する
    /// @param target=カードを選択された後の動作をレシーバーにするUI
    public void SetReceiver(UnityEngine.GameObject receiver)
    {
        // Stores the receiver and shows the window at once.
        receiverObject = receiver;
        NGUITools.SetActive(gameObject, true);
    }

    /// @brief 自分を表示状態にする
    /// @param flag true=表示/false=非表示
    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }

    /// @brief プレハブから生成する
    /// @param prefab 元となる prefab
    /// @return 生成したデータ
    public static CardUpWindow Create(UnityEngine.Object prefab)
    {
        CardUpWindow com = null;
        // Unity's object test yields null for a missing or destroyed prefab; otherwise the
        // instance is cast to GameObject and given a new CardUpWindow component.
        if (prefab)
        {
            UnityEngine.GameObject go = Object.Instantiate(prefab) as UnityEngine.GameObject;
            com = go.AddComponent<CardUpWindow>();
        }
        return com;
    }
}
