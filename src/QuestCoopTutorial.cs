/*
 * Runs a step-by-step coop tutorial overlay. Awake finds the four highlight parts and the sibling
 * message window, hides them, and loads saved progress. Every frame Update redraws the static step
 * through Step, and a mouse click stores the finished step and moves to the next one. Step shows a
 * step only while the saved completed step is below it, so finished steps draw nothing. Update
 * also copies the saved progress into TutorialSaveStep at the end of each frame it does not skip.
 */
using UnityEngine;

/// <summary>
/// クエストコープチュートリアル.
/// </summary>
public class QuestCoopTutorial : MonoBehaviour
{
	#region 変数

	/// <summary>
	/// CoopTutorialLog
	/// </summary>
	private CoopTutorialLog data;

	/// <summary>
	/// part1
	/// </summary>
	private GameObject part1;

	/// <summary>
	/// part2
	/// </summary>
	private GameObject part2;

	/// <summary>
	/// part3
	/// </summary>
	private GameObject part3;

	/// <summary>
	/// part4
	/// </summary>
	private GameObject part4;

	/// <summary>
	/// window
	/// </summary>
	private GameObject window;

	/// <summary>
	/// Label
	/// </summary>
	private UILabel TutorialMsg;

	/// <summary>
	/// CoopTutorial
	/// </summary>
	private CoopTutorial prev_step;

	/// <summary>
	/// Save store obtained in Awake; the same instance reads the CoopTutorialLog and stores it
	/// after each clicked step.
	/// </summary>
	private SaveGame save;

	/// <summary>
	/// クエストコープチュートリアルステップ保存
	/// </summary>
	public static int TutorialSaveStep;

	/// <summary>
	/// 現在のステップ
	/// </summary>
	public static CoopTutorial step;

	/// <summary>
	/// true=ゲスト
	/// </summary>
	public static bool is_tutorial_guest;

	#endregion

	#region プロパティ

	#endregion

	#region メソッド

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
        // The object must have children part_01 to part_04, and its parent must have the window
        // child, or the .gameObject access throws.
        part1 = transform.FindChild("part_01").gameObject;
        part2 = transform.FindChild("part_02").gameObject;
        part3 = transform.FindChild("part_03").gameObject;
        part4 = transform.FindChild("part_04").gameObject;
        window = transform.parent.FindChild("UI_layout_coop_tutorial_window").gameObject;

        TutorialMsg = window.transform.FindChild("draw/Label").GetComponent<UILabel>();
        // Everything starts hidden; nothing shows until Update calls Step with a step that is not
        // yet completed.
        part1.SetActive(false);
        part2.SetActive(false);
        part3.SetActive(false);
        part4.SetActive(false);
        window.SetActive(false);

        this.save = LocationDefault<BackGroundFrame>.getSaveInstance();
        // With no saved record, a fresh log is used, with step 0 and the guest flag false, so
        // every step can still show.
        this.data = this.save.Read<QuestCoopTutorial.CoopTutorialLog>() ?? new QuestCoopTutorial.CoopTutorialLog();
	}

	private void Update()
    {
        // The owned monster count is compared with the inventory limit. For example, with limit
        // 100 and count 101, any step except STEP1 skips the whole frame: no redraw, no click
        // handling and no TutorialSaveStep update.
        UserProfile profile = ParameterUserProfile.OwnerProfile;
        int limit = profile.maxInventory;
        int count = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Count;

        if ((limit < count) && (step != CoopTutorial.STEP1))
        {
            return;
        }

        // ゲームルール　表示
        Step(step);

        // チュートリアル広場クリア後にクエストに行くとはじめに来る
        if (is_tutorial_guest == true && data.isTutorialGuest == false)
        {
            // A guest arriving for the first time jumps straight to STEP6. The static flag is
            // cleared so this fires only once each time it is set, while data.isTutorialGuest
            // records it persistently.
            step = CoopTutorial.STEP6;
            Step(step);
            is_tutorial_guest = false;
        }
        // 画面クリックで次へ
        if ((step != CoopTutorial.NONE) && Input.GetMouseButtonDown(0) && data.isTutorialStep < (int)step)
        {
            // A click only advances a step that is not yet saved as completed. For example, with 3
            // saved, a click on STEP3 does nothing.
            if (step == CoopTutorial.STEP1)
            {
                // STEP1 is a one-screen sequence and closes the overlay after saving.
                data.isTutorialStep = (int)step;
                save.Store(data);
                step = CoopTutorial.NONE;
            }
            else if (step == CoopTutorial.STEP2)
            {
                data.isTutorialStep = (int)step;
                save.Store(data);
                // STEP2 chains to STEP3 and then STEP4, saving each one, so progress survives
                // leaving partway through.
                step = CoopTutorial.STEP3;
            }
            else if (step == CoopTutorial.STEP3)
            {
                data.isTutorialStep = (int)step;
                save.Store(data);
                step = CoopTutorial.STEP4;
            }
            else if (step == CoopTutorial.STEP4)
            {
                data.isTutorialStep = (int)step;
                save.Store(data);
                step = CoopTutorial.NONE;
            }
            else if (step == CoopTutorial.STEP5)
            {
                // STEP5 also stands alone, but saving 5 marks STEP1 to STEP4 as completed too,
                // because Step compares with less-than.
                data.isTutorialStep = (int)step;
                save.Store(data);
                step = CoopTutorial.NONE;
            }
            else if (step == CoopTutorial.STEP6)
            {
                // STEP6 records only the guest flag, so isTutorialStep is left as it was.
                data.isTutorialGuest = true;
                save.Store(data);
                step = CoopTutorial.NONE;
            }

            // 次のルールを表示
            Step(step);
        }

        // static変数に格納
        QuestCoopTutorial.TutorialSaveStep = data.isTutorialStep;
	}

	/// <summary>
	/// ステップ
	/// </summary>
	/// <param name="t_step">ステップ</param>
	private void Step(QuestCoopTutorial.CoopTutorial t_step)
	{
		// Each STEPn case draws only if the saved completed step is below n. For example, with 2
		// saved, STEP2 draws nothing and STEP3 shows part_03 and message 03.
		switch (t_step)
		{
			case CoopTutorial.NONE:
                // NONE hides every part and the window. Update redraws every frame, so this keeps
                // the overlay closed.
                part1.SetActive(false);
                part2.SetActive(false);
                part3.SetActive(false);
                part4.SetActive(false);
                window.SetActive(false);
				break;
			case CoopTutorial.STEP1:
				//ルール1回目
                if (data.isTutorialStep < (int)t_step)
                {
                    part1.SetActive(true);
                    part2.SetActive(false);
                    part3.SetActive(false);
                    part4.SetActive(false);
                    window.SetActive(true);
                    TutorialMsg.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Event_Coop_Tutorial.Msg01");
                    // Only the vertical offset of the message box is chosen per step: 180 here,
                    // then -450, 60 and -180, and -300 for STEP5 and STEP6.
                    TutorialMsg.transform.parent.localPosition = new Vector2(TutorialMsg.transform.parent.position.x, 180);
                }
				break;
			case CoopTutorial.STEP2:
				//ルール2回目
                if (data.isTutorialStep < (int)t_step)
                {
                    part1.SetActive(false);
                    part2.SetActive(true);
                    part3.SetActive(false);
                    part4.SetActive(false);
                    window.SetActive(true);
                    TutorialMsg.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Event_Coop_Tutorial.Msg02");
                    TutorialMsg.transform.parent.localPosition = new Vector2(TutorialMsg.transform.parent.position.x, -450);
                }
				break;
			case CoopTutorial.STEP3:
				//ルール3回目
                if (data.isTutorialStep < (int)t_step)
                {
                    part1.SetActive(false);
                    part2.SetActive(false);
                    part3.SetActive(true);
                    part4.SetActive(false);
                    window.SetActive(true);
                    TutorialMsg.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Event_Coop_Tutorial.Msg03");
                    TutorialMsg.transform.parent.localPosition = new Vector2(TutorialMsg.transform.parent.position.x, 60);
                }
				break;
			case CoopTutorial.STEP4:
				//ルール4回目
                if (data.isTutorialStep < (int)t_step)
                {
                    part1.SetActive(false);
                    part2.SetActive(false);
                    part3.SetActive(false);
                    part4.SetActive(true);
                    window.SetActive(true);
                    TutorialMsg.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Event_Coop_Tutorial.Msg04");
                    TutorialMsg.transform.parent.localPosition = new Vector2(TutorialMsg.transform.parent.position.x, -180);
                }
				break;
			case CoopTutorial.STEP5:
				//ルール5回目
                if (data.isTutorialStep < (int)t_step)
                {
                    // STEP5 and STEP6 show the message window with no highlighted part.
                    part1.SetActive(false);
                    part2.SetActive(false);
                    part3.SetActive(false);
                    part4.SetActive(false);
                    window.SetActive(true);
                    TutorialMsg.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Event_Coop_Tutorial.Msg05");
                    TutorialMsg.transform.parent.localPosition = new Vector2(TutorialMsg.transform.parent.position.x, -300);
                }
				break;
			case CoopTutorial.STEP6:
				//ルール6回目
				if (data.isTutorialStep < (int)t_step)
				{
					part1.SetActive(false);
					part2.SetActive(false);
					part3.SetActive(false);
					part4.SetActive(false);
					window.SetActive(true);
					TutorialMsg.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Event_Coop_Tutorial.Msg06");
					TutorialMsg.transform.parent.localPosition = new Vector2(TutorialMsg.transform.parent.position.x, -300);
				}
				break;

		}
	}

	/// <summary>
	/// コープチュートリアル
	/// </summary>
	public enum CoopTutorial
	{
		/// <summary>
		/// Values are compared as ints with the saved isTutorialStep, so their order decides what
		/// counts as completed.
		/// </summary>
		NONE = 0,
		STEP1 = 1,
		STEP2 = 2,
		STEP3 = 3,
		STEP4 = 4,
		STEP5 = 5,
		STEP6 = 6
	}

	/// <summary>
	/// 保存データ
	/// </summary>
	public class CoopTutorialLog : ISavedata
	{
		/// <summary>
		/// 完了したチュートリアルステップ.
		/// </summary>
		public int isTutorialStep { get; set; }

		/// <summary>
		/// Set when STEP6 is clicked; once it is true, Update no longer forces STEP6 for guests.
		/// </summary>
		public bool isTutorialGuest { get; set; }
	}
	#endregion
}
