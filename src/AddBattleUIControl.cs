using UnityEngine;

/// <summary>
/// The battle UI layer drawn over the field; hidden while the purchase screen is open over a
/// battle (continue) and drawn again when it closes.
/// </summary>
public class AddBattleUIControl : MonoBehaviour
{
	static AddBattleUIControl mInstance = null;

	public static AddBattleUIControl getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this) { mInstance = null; }
	}

	public void SetDraw(bool isDraw)
	{
		gameObject.SetActive(isDraw);
	}
}
