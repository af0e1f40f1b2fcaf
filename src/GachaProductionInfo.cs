/*
 * Holds a gacha's ID, price type and group ID as component data.
 */
using UnityEngine;

/// <summary>
/// GachaProductionInfo
/// </summary>
public class GachaProductionInfo : MonoBehaviour
{
	public string m_GachaID;
	public string m_PriceType;
	public int m_GroupID;
}
