/*
 * Holds account, login-session and tutorial-progress data in one component on the BackGroundFrame
 * object. Persistent values such as LoginCheckparams and TutorialLog go through a lazily created
 * SaveGame; each setter reads the record, changes it and stores it again. The session key lives
 * only in memory on the component, and Param joins it with the saved login data. Tutorial step
 * changes are also written to the Logger and sent right away.
 */
using UnityEngine;

public class Account : MonoBehaviour
{

	#region Stored in a Singleton
    static Account _instance;
	/// <summary>
	/// Adds the component to BackGroundFrame when none is alive, and returns null when there is no
	/// BackGroundFrame, so every caller checks for null.
	/// </summary>
	static Account instance{
		get{
			if (_instance==null || _instance.gameObject==null){
                if (LocationEntityBase<BackGroundFrame>.getInstance() != null)
                {
                    _instance = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<Account>();
                }
			}
			return _instance;
		}
	}
	#endregion

    /// <summary>
    /// Editor context-menu entry that calls ForceEndTutorial.
    /// </summary>
    [ContextMenu(" Account.ForceEndTutorial")]
    private void ClearTutorial()
    {
        ForceEndTutorial();
    }
    
    void Awake(){
        _instance = this;
	}

    void OnDestroy()
    {
        _instance = null;
    }

	#region Save / Load

    /// <summary>
    /// In-memory session; GetSession and UpdateSession read and write it, and it is not stored
    /// through saveInstance.
    /// </summary>
    [SerializeField]
    LoginSessionParams session;

	[SerializeField]
	LoginCheckparams savedatalog;

    static SaveGame _saveInstance;
    /// <summary>
    /// Built on first use from the BackGroundFrame name and the account save key, so a
    /// BackGroundFrame must exist at that point.
    /// </summary>
    static SaveGame saveInstance
    {
        get
        {
            if (_saveInstance == null)
            {
                _saveInstance = new SaveGame(LocationEntityBase<BackGroundFrame>.getInstance().name, LoaderSetting.instance.SAVEGAME_ACCOUNT);
            }
            return _saveInstance;
        }
    }

	public static void DeleteAll(){
        saveInstance.DeleteAll();
	}

    public static bool isLogin { 
        get{
            // Logged in means the joined parameters carry a non-empty session key; isAccount needs
            // only a game user id.
            return Param != null && !string.IsNullOrEmpty(Param.session_key);
        } 
    }
	public static bool isAccount
	{
		get
		{
			return Param != null && !string.IsNullOrEmpty(Param.gameuser_id);
		}
	}
    #endregion

	#region Tutorial

    public static bool IsTutorial {
        get{
            // With nothing stored, a default log has isFinish false, so the tutorial counts as
            // active.
            return !getTutorial.isFinish;
		}
    }

    public enum eTutorialStep
    {
        NONE = 0,
        GASHA = 1,
        BATTLE_START = 2,
        BATTLE_NORMALATTACK = 3,
        BATTLE_NORMALATTACK_02 = 4,
        BATTLE_NORMALATTACK_03 = 5,
        BATTLE_NORMALATTACK_04 = 6,
        BATTLE_NORMALATTACK_05 = 7,
        BATTLE_NORMALATTACK_06 = 8,
        BATTLE_NORMALATTACK_07 = 9,
        BATTLE_NORMALATTACK_99 = 10,
        BATTLE_ACTIVESKILL = 11,
        BATTLE_ACTIVESKILL_00 = 12,
        BATTLE_ACTIVESKILL_01 = 13,
        BATTLE_ACTIVESKILL_02_01 = 14,
        BATTLE_ACTIVESKILL_02_02 = 15,
        BATTLE_ACTIVESKILL_03 = 16,
        BATTLE_ACTIVESKILL_04 = 17,
        BATTLE_ACTIVESKILL_05 = 18,
        BATTLE_ACTIVESKILL_06 = 19,
        BATTLE_ACTIVESKILL_07 = 20,
        BATTLE_ACTIVESKILL_08 = 21,
        BATTLE_ENEMYATTACK_BEFORE = 22,
        BATTLE_ENEMYATTACK = 23,
        BATTLE_EMATTACK = 24,
        BATTLE_EMATTACK_PIC = 25,
        BATTLE_USEITEM_01 = 26,
        BATTLE_USEITEM_LOOKUP = 27,
        BATTLE_USEITEM_02 = 28,
        BATTLE_USEITEM_PIC01 = 29,
        BATTLE_USEITEM_INPUT = 30,
        BATTLE_USEITEM_SUCCSES = 31,
        BATTLE_COMBO_00 = 32,
        BATTLE_COMBO_01 = 33,
        BATTLE_COMBO_PIC00 = 34,
        BATTLE_COMBO_20 = 35,
        BATTLE_COMBO_21 = 36,
        BATTLE_COMBO_INPUT_00_00 = 37,
        BATTLE_COMBO_INPUT_00_01 = 38,
        BATTLE_COMBO_INPUT_00_02 = 39,
        BATTLE_COMBO_INPUT_00_03 = 40,
        BATTLE_COMBO_INPUT_01_00 = 41,
        BATTLE_COMBO_INPUT_01_01 = 42,
        BATTLE_COMBO_INPUT_01_02 = 43,
        BATTLE_COMBO_INPUT_01_03 = 44,
        BATTLE_COMBO_INPUT_02_00 = 45,
        BATTLE_COMBO_INPUT_02_01 = 46,
        BATTLE_COMBO_INPUT_02_02 = 47,
        BATTLE_COMBO_INPUT_02_03 = 48,
        BATTLE_COMBO_INPUT_99_99 = 49,
        BATTLE_SPSKILL = 50,
        BATTLE_SPSKILL01 = 51,
        BATTLE_SPSKILL_PIC = 52,
        BATTLE_FEVERTIME = 53,
        BATTLE_FEVERTIME_01 = 54,
        BATTLE_FEVERTIME_02 = 55,
        BATTLE_FEVERTIME_10 = 56,
        BATTLE_FEVERTIME_20 = 57,
        BATTLE_FEVERTIME_21 = 58,
        BATTLE_FEVERTIME_22 = 59,
        BATTLE_FEVERTIME_23 = 60,
        BATTLE_FEVERTIME_24 = 61,
        BATTLE_ENDING = 62,
        BATTLE_ENDING_01 = 63,
        BATTLE_END = 64,
        /// <summary>
        /// PRESENT_END and END share 65. Enum.ToString on a shared value may return either name,
        /// which affects the step text sent to the Logger.
        /// </summary>
        PRESENT_END = 65,
        END = 65,
    }

    public static TutorialLog getTutorial
	{
		get
		{
			// Each read returns a new object, so changes take effect only when they are stored
			// again.
			return saveInstance.Read<TutorialLog>() ?? new TutorialLog();
		}
	}

	public static void FinishTutorial()
	{
		TutorialLog log = getTutorial;
		log.isFinish = true;
        Account.saveInstance.Store<TutorialLog>(log);
	}

	public static void UpdateTutorial(int num)
	{
		TutorialLog log = getTutorial;
		log.lastId = num;
        Account.saveInstance.Store<TutorialLog>(log);
    }

    /// <summary>
    /// Increments the stored step, for example 64 becomes 65, then logs the name of the new step
    /// and sends the log at once.
    /// </summary>
    public static void AddTutorialStep()
	{
		TutorialLog log = getTutorial;
		log.Step++;
		Debug.Log("Save TutorialStep : {0}", log.Step);
		saveInstance.Store<TutorialLog>(log);

		eTutorialStep step = (eTutorialStep)log.Step;
		Logger.Write(LoaderSetting.LoggerType.TUTORIAL, step.ToString());
		Logger.GetInstance().SendLog();
	}

	/// <summary>
	/// Besides the account tutorial log, it also updates the coop tutorial record kept in the
	/// location's own save.
	/// </summary>
	public static void ForceEndTutorial()
	{
		Debug.Log ("Debug : EndTutorial ---------------------");
		TutorialLog log = getTutorial;
		log.isFinish = true;
		log.Step = (int)eTutorialStep.PRESENT_END;
        Account.saveInstance.Store<TutorialLog>(log);

		SaveGame sg = LocationDefault<BackGroundFrame>.getSaveInstance();
		QuestCoopTutorial.CoopTutorialLog coopLog =
			(sg.Read<QuestCoopTutorial.CoopTutorialLog>() ?? new QuestCoopTutorial.CoopTutorialLog());

        /// 明示的終了はcoopをStep6終了とみなす
        coopLog.isTutorialStep = 6;	

        coopLog.isTutorialGuest = true;

		sg.Store<QuestCoopTutorial.CoopTutorialLog>(coopLog);
	}

	public static void SetTutorialStep(int step)
	{
		TutorialLog log = getTutorial;
		log.Step = step;
		Debug.Log("Save TutorialStep : {0}", log.Step);
		saveInstance.Store<TutorialLog>(log);

		eTutorialStep _step = (eTutorialStep)log.Step;
		Logger.Write(LoaderSetting.LoggerType.TUTORIAL, _step.ToString());
		Logger.GetInstance().SendLog();
	}

	/// <summary>
	/// Advances only when the stored step equals now, so calls made in the wrong order or repeated
	/// calls change nothing.
	/// </summary>
	public static void updateTutorialStep(eTutorialStep now, eTutorialStep next)
	{
		TutorialLog log = getTutorial;
		if (log.Step == (int)now)
		{
			log.Step = (int)next;
			Debug.Log("Save TutorialStep : {0}", log.Step);
			saveInstance.Store<TutorialLog>(log);

			Logger.Write(LoaderSetting.LoggerType.TUTORIAL, next.ToString());
		
			Logger.GetInstance().SendLog();
		}
	}

	public static void SetDecideCharID(int ID)
	{
		TutorialLog log = getTutorial;
		log.DecideCharID = ID;
		Debug.Log("Save DecideCharID : {0}", log.DecideCharID);
		saveInstance.Store<TutorialLog>(log);
	}

	public static void SetDecideCharIDGasha(int ID)
	{
		TutorialLog log = getTutorial;
		log.DecideCharIDGasya = ID;
		Debug.Log("Save DecideCharID : {0}", log.DecideCharID);
		saveInstance.Store<TutorialLog>(log);
	}
	#endregion

	#region Account

	/// <summary>
	/// Combines the stored login data, or defaults, with the in-memory session on each read.
	/// </summary>
	public static LoginCheckparams Param{ 
		get{
			LoginCheckparams savedata = saveInstance.Read<LoginCheckparams>() ?? new LoginCheckparams();
			return GetSession().JoinLoginCheckParams(savedata);
		}
	}
    public static LoginSessionParams GetSession()
    {
        // Without a live component a new empty session is returned, so the session key is empty
        // and isLogin is false.
        if (instance != null && instance.session != null)
        {
            return instance.session;
        }
        return new LoginSessionParams();
    }
    /// <summary>
    /// Creates the session on first use. It does nothing when no component exists, so the session
    /// is lost in that case.
    /// </summary>
    public static void UpdateSession(LoginCheckparams to)
    {
        if (instance != null)
        {
            if (instance.session == null)
            {
                instance.session = new LoginSessionParams();
            }
            instance.session.Set(to);
        }
    }
    public static void clearSession()
    {
        if (instance != null)
        {
            if (instance.session == null)
            {
                instance.session = new LoginSessionParams();
            }
            instance.session.session_key = string.Empty;
        }

        var p = Param; 
    }

	public static void SaveAccount(LoginCheckparams val)
	{
		Debug.Log("<b><color=#00FF1E>SaveAccount</color></b>\n{0}", val.ToString());
		saveInstance.Store<LoginCheckparams>(val);
	}
	/// <summary>
	/// Stores the temporary account and then clears it; createTmp must be set beforehand.
	/// </summary>
	public static void SaveAccount()
	{
		SaveAccount(createTmp);
		createTmp = null;
    }

    /// <summary>
    /// Keeps the stored user id, app id and password, and takes only the remaining session data
    /// from to; a null to just writes the login log.
    /// </summary>
    public static void Activate(LoginCheckparams to)
    {
        LoginCheckparams old = Param;
		if (to != null) {
			to.gameuser_id = old.gameuser_id;
			to.app_id = old.app_id;
			to.password = old.password;
			UpdateSession(to);
		}

        Logger.Write(LoaderSetting.LoggerType.LOGIN);
    }

	static LoginCheckparams _createTmp;
	public static LoginCheckparams createTmp
	{
		set{
			_createTmp = value;
		}
		get{
			return _createTmp;
		}
    }

    public static bool isCreatedTmp
    {
        get
        {
			// A temporary account counts only when it has a non-empty app id.
			return createTmp != null && !string.IsNullOrEmpty(createTmp.app_id);
        }
    }

	#endregion
}
