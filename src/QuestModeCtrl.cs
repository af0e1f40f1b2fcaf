/*
 * Shows the QuestCardLimit child while owned monsters exceed the inventory limit. OnEnable hides
 * it and resets the flag, and updateControll shows it once per enable when the check fails.
 */
using UnityEngine;

public class QuestModeCtrl : UIControllBase
{
	private bool mIsCardLimitActive;
    private QuestCardLimit mCardLimit;

	protected override void awakeControll()
	{
	}

    protected override void updateControll()
    {
        // The reference is cached because GetComponentInChildren skips inactive objects by default
        // and would not find the child again once hidden.
        if (mCardLimit == null)
        {
            mCardLimit = gameObject.GetComponentInChildren<QuestCardLimit>();
            if (mCardLimit != null)
            {
                mCardLimit.gameObject.SetActive(false);
            }
        }

        if ((mCardLimit != null) && (mIsCardLimitActive == false))
        {
			// 所持モンスター数が所持上限を超えているかをチェック
			UserProfile profile = ParameterUserProfile.OwnerProfile;
			int limit = profile.maxInventory;
			int count = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Count;
			// Strictly greater: limit 100 with 101 owned shows it, while 100 owned does not.
			if (limit < count)
			{
				mIsCardLimitActive = true;
				mCardLimit.gameObject.SetActive(true);
			}
        }
    }

    void OnEnable()
    {
		// The reset lets the check run again each time this object is re-enabled.
		mIsCardLimitActive = false;
        if (mCardLimit == null)
        {
            mCardLimit = gameObject.GetComponentInChildren<QuestCardLimit>();
        }
        if (mCardLimit != null)
        {
            mCardLimit.gameObject.SetActive(false);
        }
    }
}
