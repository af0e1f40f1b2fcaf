using UnityEngine;

/// <summary>
/// Marks the warning panel shown on the quest mode screen when the player owns more monsters than
/// the box holds; QuestModeCtrl finds it by this component and shows or hides it.
/// </summary>
public class QuestCardLimit : MonoBehaviour
{
}
