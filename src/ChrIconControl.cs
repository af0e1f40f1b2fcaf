using UnityEngine;

/// <summary>
/// A character icon of the battle footer (PlButton01, PlButton02, ...): the player it stands for
/// (PlList1 by the number in its name) and whether it is held down.
/// </summary>
public class ChrIconControl : MonoBehaviour
{
	public bool IsPressed { get; private set; }

	public AppCharacter Chr
	{
		get
		{
			int num;
			if (!int.TryParse(name.Replace("PlButton", string.Empty), out num)) { return null; }
			var list = SystemBase<BattleSystem>.Instance.PlList1;
			return (num >= 1 && num <= list.Count) ? list[num - 1] : null;
		}
	}

	void OnPress(bool isPressed)
	{
		IsPressed = isPressed;
	}

	void OnDisable()
	{
		IsPressed = false;
	}
}
