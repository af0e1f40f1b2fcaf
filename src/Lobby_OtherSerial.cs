/*
 * Serial screen that holds a distribution key, cp_id, and a DateTime limit. Each value is stored
 * in a private field behind plain get/set accessors.
 */
using UnityEngine;
using System;

public class Lobby_OtherSerial : Lobby_Basic<Lobby_OtherSerial> {
	/// <summary>
	/// 配布用キー
	/// </summary>
	int m_cp_id;
	public int cp_id
	{
		get { return m_cp_id; }
		set { m_cp_id = value; }
	}

	/// <summary>
	/// 取得日時情報
	/// </summary>
	System.DateTime m_limit_date_string;
	public System.DateTime limit_date_string
	{
		get { return m_limit_date_string; }
		set { m_limit_date_string = value; }
	}
}
