/*
 * Base for the monster menu screens. It holds the prefab references that arrive as message
 * telegrams, opens the detail view for a selected card, and runs the tutorial overlay. The
 * tutorial helpers rely on a set call order. createTutorialWindow comes first. tapTutorialWindow
 * and endOutTutorialWindow are polled once per frame and count time with Time.deltaTime.
 * updateTutorialWindow resets the tap delay. requestCloseTutorialWindow starts the exit animation
 * and its timer, and requestEndTutorialWindow finishes the step.
 */
using System;
using UnityEngine;

public class MonsterMenuRoot : UIControllBase
{
    public enum DetailMode
    {
        Normal,
    }

    /// <summary>
    /// Check is the starting state held in tutorial; subclasses step through the text, page and
    /// wait values up to End.
    /// </summary>
    public enum TutorialStep : int
    {
        Check,

        Text_01,
        Text_02,
        Text_03,
        Page_01,
        Page_02,
        Page_03,
        Page_04,

        Wait_01,
        Wait_02,
        Wait_03,

        End,
    }

    protected TutorialStep tutorial = TutorialStep.Check;

    protected NormalCardDetail normalCardDetail;

    protected CardUpWindow cardUpWindow;

    protected Execution execution1;
    protected Execution execution2;
    protected Execution execution3;

    protected UnityEngine.Object prefabDialogWindow;
    protected UnityEngine.Object prefabSortScroll;
    protected UnityEngine.Object prefabSortButton;
    protected UnityEngine.Object prefabFilterScroll;
    protected UnityEngine.Object prefabFilterToggle;
    protected UnityEngine.Object prefabListView;
    protected UnityEngine.Object prefabCard;
    protected UnityEngine.Object prefabCardSelect;
    protected UnityEngine.GameObject prefabSkillName;
    protected UnityEngine.GameObject prefabLevelUp;
    protected UnityEngine.GameObject prefabSkillUp;
    protected UnityEngine.Object prefabNormalCardDetail;
    protected UnityEngine.Object prefabCardUp;

    protected GameObject prefabTutorialObject;
    private GameObject tutorialObject;
    private TutorialWindowController tutorialCtrl;

    /// <summary>
    /// Empty here; subclasses override it to build or show the view for the given mode.
    /// </summary>
    virtual protected void SetDetailView(DetailMode mode)
    {
    }

    /// <summary>
    /// Only normal card types and card_type 7 open a detail view. SetDetailView runs first so that
    /// an override can prepare normalCardDetail before the card is assigned, and with the base
    /// version normalCardDetail must already be set.
    /// </summary>
    public void SelectUnitDetail(MonsterJoin mj)
    {
        if (mj != null && mj.mst != null)
        {
            if (UtilityGame.IsCardTypeNormal(mj.mst.card_type) || mj.mst.card_type == 7)
            {
                SetDetailView(DetailMode.Normal);
                normalCardDetail.monsterJoin = mj;
            }
        }
    }

    /// <summary>
    /// The Attach methods are reached by name through messages, each storing the telegram's object;
    /// their names, including the spelling of Attatch_TutorialPrefab, must match the sender's
    /// strings.
    /// </summary>
    private void Attach_DialogWindowPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabDialogWindow = arg.gameObject;
    }

    private void Attach_SortScrollPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSortScroll = arg.gameObject;
    }

    private void Attach_SortButtonPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSortButton = arg.gameObject;
    }

    private void Attach_FilterScrollPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabFilterScroll = arg.gameObject;
    }

    private void Attach_FilterTogglePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabFilterToggle = arg.gameObject;
    }

    private void Attach_NormalCardDetailPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabNormalCardDetail = arg.gameObject;
    }

    private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabCardUp = arg.gameObject;
    }

    private void Attach_ListViewPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabListView = arg.gameObject;
    }

    private void Attach_CardSelectPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabCardSelect = arg.gameObject;
    }

    private void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabCard = arg.gameObject;
    }

    private void Attach_SkillnamePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSkillName = arg.gameObject;
    }

    private void Attach_LevelUpPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabLevelUp = arg.gameObject;
    }

    private void Attach_SkillUpPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSkillUp = arg.gameObject;
    }

    void Attatch_TutorialPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabTutorialObject = arg.gameObject;
    }

	/// <summary>
	/// _out_elapsedtime times the exit animation and _tap_elapsedtime times the delay before taps
	/// count; each is reset when its phase starts.
	/// </summary>
	float _out_elapsedtime;
	float _tap_elapsedtime;

    /// <summary>
    /// Does nothing until the tutorial prefab has been attached. The Lobby gets a
    /// LobbyTutorialSystem if it lacks one, and InitSetting runs before the first step is drawn.
    /// </summary>
    protected void createTutorialWindow(TutorialWindowController.eTutorialDrawStep text, TutorialWindowController.eTutorialDrawStep picture)
    {
        if (prefabTutorialObject == null)
        {
            return;
        }

        if (LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LobbyTutorialSystem>() == null)
        {
            LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LobbyTutorialSystem>();
        }

		tutorialObject = Instantiate(prefabTutorialObject) as GameObject;
        tutorialCtrl = tutorialObject.AddComponent<TutorialWindowController>();
        tutorialCtrl.InitSetting();
        tutorialCtrl.updateStepLobby(text, picture);
        SetParent(tutorialObject,transform);

        _tap_elapsedtime = 0;
    }

    /// <summary>
    /// The frame on which the delay is passed still returns false, so this must be polled each
    /// frame. With the default 0.5 s at 60 fps, taps register after about 30 frames.
    /// </summary>
    protected bool tapTutorialWindow( float time = 0.5f)
    {
        if (_tap_elapsedtime > time)
        {
            return Input.GetMouseButtonDown(0);
        }

        _tap_elapsedtime += Time.deltaTime;

        return false;
    }

    protected void updateTutorialWindow(TutorialWindowController.eTutorialDrawStep text, TutorialWindowController.eTutorialDrawStep picture, int anim = 0)
    {
        if (tutorialCtrl != null)
        {
            tutorialCtrl.updateStepLobby(text, picture, anim);

            _tap_elapsedtime = 0;
        }
    }

    protected void requestCloseTutorialWindow()
    {
        if (tutorialCtrl != null)
        {
            tutorialCtrl.SetOutAnim( true );
            _out_elapsedtime = 0;
        }
    }

	/// <summary>
	/// Becomes true once more than 0.4 s has gathered since requestCloseTutorialWindow reset the
	/// timer; before any close request the timer starts from its default of zero.
	/// </summary>
	protected bool endOutTutorialWindow(){

		if (_out_elapsedtime > 0.4f)
		{
			return true;
		}

		_out_elapsedtime += Time.deltaTime;
		
		return false;
	}

    protected void requestEndTutorialWindow()
    {
        if (tutorialCtrl != null)
        {
			tutorialCtrl.endStepLobby();
        }
    }
}
