using UnityEngine;

/// <summary>
/// One card of a player on the co-op check-start screen: SetupUI binds the card object of that
/// name under the player's panel, SetCardInfo shows a monster on it.
/// </summary>
public class CheckStartMenuCard : UIControllBase
{
	private UICardControll card;
	private MonsterJoin _monsterJoin;

	public MonsterJoin monsterJoin
	{
		get { return _monsterJoin; }
	}

	public void SetupUI(string cardName)
	{
		Transform t = findTransform(cardName);
		if (t == null)
		{
			Debug.LogWarning("CheckStartMenuCard: no card object {0}", cardName);
			return;
		}
		card = t.GetComponent<UICardControll>() ?? t.gameObject.AddComponent<UICardControll>();
	}

	public void SetCardInfo(MonsterJoin mj)
	{
		_monsterJoin = mj;
		if (card != null)
		{
			card.monsterJoin = mj;
			card.LabelParam = UICardControll.LabelParamEnum.Level;
		}
	}
}
