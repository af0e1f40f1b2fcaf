/*
 * Keeps the battle footer's coin and item box counters in step with BattleSystem and plays
 * treasure pickup effects. SetUp, run during awake, stores this object in the static mInstance and
 * finds both labels; updateControll then rewrites both counts every frame. ReqTreasureAnim and
 * IsTreasureAnimEnd map a treasure rarity to one of three effect children, then restart it or poll
 * its Animator for the end state.
 */
using UnityEngine;

public class ScoreControl : UIControllBase
{

    UILabel       	mWave;
    UILabel       	mMoney;

    private UILabel mTreasureGoldLabel;
    private UILabel mTreasureSilverLabel;
    private UILabel mTreasureBronzeLabel;
    private UILabel mTreasureCnt;
	
	/// <summary>
	/// Set by SetUp; getInstance returns the most recently awoken ScoreControl, or null before any
	/// has awoken.
	/// </summary>
	static ScoreControl mInstance;

	public static ScoreControl getInstance()
	{
		return mInstance;
	}

	protected override void awakeControll()
	{
		SetUp();
	}
	
	protected override void startControll()
	{
		return;
	}
	
	protected override void updateControll()
	{
        UpdateMoney();
        UpdateTreasure();
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void destroyControll()
	{
		return;
	}
	
	private void SetUp()
	{
        mInstance = this;

        UnityEngine.Transform work = gameObject.transform.FindChild("footer/item/coin/number");
		mMoney = work.GetComponent<UILabel>();
		if(  mMoney  == null)
		{
			Debug.LogError("Label_currency not found");
		}

        UnityEngine.Transform work3 = gameObject.transform.FindChild("footer/item/itembox/number");
        mTreasureCnt = work3.GetComponent<UILabel>();
        if (!mTreasureCnt)
        {
            Debug.LogError("itembox not found");
        }
	}

	private void UpdateWave()
	{
		if(mWave == null)
		{
			return;
		}

        // Shows the final-battle text when the current step equals the max; otherwise it shows the
        // match number.
        if (StepLoaderController.instance.dataclass.current == StepLoaderController.instance.dataclass.max)
        {
            mWave.text = string.Format("最終決戦");
        }
        else
        {
            mWave.text = string.Format("第{0}試合", StepLoaderController.instance.dataclass.current);
        }
	}
	
	private void UpdateMoney()
	{
		if(mMoney == null)
		{
			return;
		}

		// The count gets a "×" prefix, so 12 coins reads "×12".
		mMoney.text = string.Format("×{0}", SystemBase<BattleSystem>.Instance.GetMoney);
	}

    private void UpdateTreasure()
    {
        if (mTreasureCnt == null)
        {
            return;
        }

        mTreasureCnt.text = string.Format("×{0}", SystemBase<BattleSystem>.Instance.GetTreasureCnt);
    }

    public void ReqTreasureAnim(ChrDefine.eTreasure TreasureKind)
    {
        // Rarity picks the effect child: super rare item_01, rare item_02, normal item_03; any
        // other value only logs an error.
        string work = string.Empty;
        switch (TreasureKind)
        {
            case ChrDefine.eTreasure.SUPER_RARE:
                work = "score/get_effect/item_01";
                break;
            case ChrDefine.eTreasure.RARE:
                work = "score/get_effect/item_02";
                break;
            case ChrDefine.eTreasure.NORMAL:
                work = "score/get_effect/item_03";
                break;
            default:
                Debug.LogError("ReqTreasureGoldAnim : NotAnim -----------------");
                break;
        }
        // Looked up under mInstance, not this, so the effect belongs to whichever ScoreControl
        // last ran SetUp.
        GameObject targetItem = mInstance.gameObject.transform.FindChild(work).gameObject;

        if (targetItem == null)
        {
            return;
        }
        // Turning the object off and on again restarts its effect even if it is already showing.
        targetItem.SetActive(false);
        targetItem.SetActive(true);
    }

    public bool IsTreasureAnimEnd(ChrDefine.eTreasure TreasureKind)
    {
        string work = string.Empty;
        switch (TreasureKind)
        {
            case ChrDefine.eTreasure.SUPER_RARE:
                work = "score/get_effect/item_01";
                break;
            case ChrDefine.eTreasure.RARE:
                work = "score/get_effect/item_02";
                break;
            case ChrDefine.eTreasure.NORMAL:
                work = "score/get_effect/item_03";
                break;
            default:
                Debug.LogError("ReqTreasureGoldAnim : NotAnim -----------------");
                break;
        }
        Animator itemAnim = mInstance.gameObject.transform.FindChild(work).GetComponent<Animator>();

        if (itemAnim == null)
        {
            return false;
        }

        AnimatorStateInfo state = itemAnim.GetCurrentAnimatorStateInfo(0);
        // True only once the effect's Animator is in its "end" state; otherwise false, including
        // when no Animator is found.
        if (state.IsName("Base Layer.end"))
        {
            return true;
        }

        return false;
    }
}
