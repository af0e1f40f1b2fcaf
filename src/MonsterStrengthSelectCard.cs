/*
 * Strength card type adding nothing to SelectCardBase's behavior.
 */
using UnityEngine;

public class MonsterStrengthSelectCard : SelectCardBase
{
}
