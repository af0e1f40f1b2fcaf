/*
 * A singleton lobby footer, reached through `getInstance` and toggled by `SetVisibilty`. On every
 * update it works out how many gacha draws the owner's friend points pay for. It shows that count
 * with its balloon when at least one draw is affordable, and it hides the monster count and
 * balloon. The label and sprite references arrive through the Attach_ telegram handlers. Each pair
 * is left untouched until both of its members are attached.
 */
using System.Collections;
using UnityEngine;

public class LobbyFooterController : UIControllBase
{
    // Fields
    private static readonly int GACHA_COST = 200;
    private static readonly int GACHA_COUNT_MAX = 999;
    private UISprite prefabMonsterBalloon;
    private UILabel prefabMonsterCount;
    private UISprite prefabGachaBalloon;
    private UILabel prefabGachaCount;
    private int lotCount;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened footer wins.
    /// </summary>
    private static LobbyFooterController instance;
    public bool tapDisable;

    // Methods
    public static LobbyFooterController getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Only sets a flag for other code to read; the caller must start it as a coroutine.
    /// </summary>
    public IEnumerator coroutineWaitTapFooter(float interval)
    {
        this.tapDisable = true;
        yield return new WaitForSeconds(interval);
        this.tapDisable = false;
        yield break;
    }

    private void Awake()
    {
        instance = this;
    }

    protected override void updateControll()
    {
        // Runs every update so the shown count follows changes in friend points.
        SetGachaCount(GACHA_COST);
        SetMonsterCount();
    }

    public static void SetVisibilty(bool bl)
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(bl);
        }
    }

    private void Attach_MonsterBalloonPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabMonsterBalloon = arg.gameObject.GetComponent<UISprite>();
    }

    private void Attach_MonsterCountPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabMonsterCount = arg.gameObject.GetComponent<UILabel>();
    }

    private void Attach_GachaBalloonPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabGachaBalloon = arg.gameObject.GetComponent<UISprite>();
    }

    private void Attach_GachaCountPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabGachaCount = arg.gameObject.GetComponent<UILabel>();
    }

    private void SetMonsterCount()
    {
        // Only ever hides this pair.
        if (this.prefabMonsterCount && this.prefabMonsterBalloon)
        {
            NGUITools.SetActive(prefabMonsterCount.gameObject, false);
            NGUITools.SetActive(prefabMonsterBalloon.gameObject, false);
        }
    }

    private void SetGachaCount(int cost)
    {
        UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;

        // Integer division: 450 points / 200 = 2 draws, 199 points gives 0 and hides the balloon,
        // and 250,000 points gives 1250, capped to 999.
        this.lotCount = ownerProfile.friendPoint / cost;

        if (lotCount > GACHA_COUNT_MAX)
        {
            lotCount = GACHA_COUNT_MAX;
        }

        if (this.prefabGachaCount && this.prefabGachaBalloon)
        {
            if (0 < lotCount)
            {
                prefabGachaCount.text = lotCount.ToString();
                NGUITools.SetActive(prefabGachaCount.gameObject, true);
                NGUITools.SetActive(prefabGachaBalloon.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(prefabGachaCount.gameObject, false);
                NGUITools.SetActive(prefabGachaBalloon.gameObject, false);
            }
        }
    }
}
