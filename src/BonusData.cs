using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The prizes of one stamp square, kept on the square's object for the prize dialog.
/// </summary>
public class BonusData : MonoBehaviour
{
	public List<StampData> stamp_list = new List<StampData>();

	public void Add(StampData data)
	{
		stamp_list.Add(data);
	}
}
