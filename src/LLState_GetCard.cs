/*
 * State for the GetCard screen. It passes the monster data, the new-card flag and the confirm
 * action to the GetCard instance through a deferred callback.
 */
using System;
using UnityEngine;

public class LLState_GetCard : LLState_Base<GetCard>
{
    public LLState_GetCard(MstMonster MonsterData, bool NewFlag, Action PushOK) {
        Debug.Log("LLState_GetCard : construct {0}, {1} --------------------------", MonsterData.name, NewFlag);
        // Adds to the base callback instead of replacing it, and the GetCard instance is looked up
        // only when the callback fires.
        this.callback += () => {
            Debug.Log("LLState_GetCard : callback");
            LocationEntityBase<GetCard>.getInstance().mMonsterData = MonsterData;
            LocationEntityBase<GetCard>.getInstance().mNewFlag = NewFlag;
            LocationEntityBase<GetCard>.getInstance().mPushOK = PushOK;
        };
    }
}
