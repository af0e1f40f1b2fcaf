using System.Linq;

/// <summary>
/// One slot of the team (leader or member): a card thumbnail whose tap and long press go to the
/// team screen as OnMenuCardClick / OnMenuCardLongPress with this slot.
/// </summary>
public class MonsterHenseiMenuCard : UICardControll
{
	/// <summary>
	/// Puts mj in this slot (an entry without a card empties it). When mj already sits in another
	/// slot of cards, that slot takes this slot's card, so the two swap.
	/// </summary>
	public void SetCardInfo(MonsterJoin mj, MonsterHenseiMenuCard[] cards)
	{
		if (mj != null && mj.trn != null && cards != null)
		{
			MonsterHenseiMenuCard other = cards.FirstOrDefault(c => c != this && c.monsterJoin != null && c.monsterJoin.trn != null &&
				c.monsterJoin.trn.userInventoryId == mj.trn.userInventoryId);
			if (other != null)
			{
				other.monsterJoin = monsterJoin;
			}
		}
		monsterJoin = mj;
	}
}
