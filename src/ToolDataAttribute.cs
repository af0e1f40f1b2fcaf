/*
 * Defines an attribute that tags classes, properties and fields with a use flag, an enable flag
 * and an item name, all exposed read-only. Several can be applied to one target, and derived
 * classes do not inherit them.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// ツールデータ.
/// ツールの生成情報を記述するためのAttributeクラス.
/// </summary>
[AttributeUsageAttribute(
	AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
	AllowMultiple = true,
	Inherited = false
	)
]
public class ToolDataAttribute : Attribute
{
	private bool m_bUse = false;
	private bool m_bEnable = false;
	private string m_strItemName = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="bUse">bUse.</param>
	/// <param name="bEnable">bEnable.</param>
	/// <param name="strItemName">String item name.</param>
	public ToolDataAttribute(
		bool bUse
		, bool bEnable
		, string strItemName
		)
	{
		// Values are set only here; the properties return them unchanged.
		m_bUse			= bUse;
		m_bEnable		= bEnable;
		m_strItemName	= strItemName;
	}
	public bool Use
	{
		get
		{
			return m_bUse;
		}
	}
	public bool Enable
	{
		get
		{
			return m_bEnable;
		}
	}
	public string ItemName
	{
		get
		{
			return m_strItemName;
		}
	}
	
}
