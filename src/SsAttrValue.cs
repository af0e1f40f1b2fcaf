/*
 * Shared enums and small interfaces for Ss animation data: format version tags, value kinds and
 * key attributes, part, inheritance, interpolation, blend and playback types, and the interfaces
 * attribute values implement to report whether they hold a value, track a referenced key index,
 * accept a boxed value and clone themselves.
 */
using UnityEngine;

public enum SsSceneFormatVersion
{
	V300 = 0x00030000,	///< V3.00
	V315 = 0x00031500,	///< V3.15
	V320 = 0x00032000,	///< V3.20
	V332 = 0x00033200	///< V3.32
}

public enum SsAnimeFormatVersion
{
	V100 = 0x00010070, ///< V1.00
	V199 = 0x00019900,	///< V1.99
	V200 = 0x00020000,	///< V2.00
	V300 = 0x00030000,	///< V3.00
	V315 = 0x00031500,	///< V3.15
	V320 = 0x00032000,	///< V3.20
	V332 = 0x00033200,	///< V3.32
	V400 = 0x00040000	///< V4.00
}

/// <summary>
/// Each Num here equals the count of the members before it; for example, SsKeyAttr.Num is 21 for
/// PosX through OriginOffsetY.
/// </summary>
public enum SsKeyValueType
{
	Data		=	0,				/// 値がデータ型(カラー以外)
	Param		=	1,				/// 値がパラメータ型(カラー以外)
	Point		=	2,				/// 値がポイント型(カラー以外)
	Palette	=	3,				/// 値がパレット型(カラー以外)
	Color		=	4,				/// 値がカラー型
	Vertex		=	5,				/// 値が頂点型
	User		=	6,				/// 値がユーザーデータ型
	Sound		=	7,				/// 値がサウンド用データ型
	Num			=	8
};

/// <summary>
/// Values run from 0 with no gaps, so every attribute maps to a distinct index below Num.
/// </summary>
public enum SsKeyAttr
{
	PosX		=	0,				/// PosX
	PosY		=	1,				/// PosY
	Angle		=	2,				/// Angle
	ScaleX		=	3,				/// ScaleX
	ScaleY		=	4,				/// ScaleY
	Trans		=	5,				/// Transparency
	Prio		=	6,				/// Priority
	FlipH		=	7,				/// FlipH
	FlipV		=	8,				/// FlipV
	Hide		=	9,				/// Hide
	PartsCol	=	10,				/// SetColor
	PartsPal	=	11,				/// Colortable used
	Vertex		=	12,				/// Vertex correction value
	User		=	13,				/// User data
	Sound		=	14,				/// Sound effect Emission
	ImageOffsetX	=	15,				/// UV image offset X
	ImageOffsetY	=	16,				/// UV image offset Y
	ImageOffsetW	=	17,				/// UV image offset W
	ImageOffsetH	=	18,				/// UV image offset H
	OriginOffsetX	=	19,				/// Origin offset X
	OriginOffsetY	=	20,				/// Origin offset Y
	Num			=	21
};

public enum SsKeyCastType
{
	Int			=	0,				/// int
	Float		=	1,				/// float
	Bool		=	2,				/// bool
	Hex			=	3,				/// hex
	Degree		=	4,				/// degree
	Other		=	5,				/// other
	Num			=	6
};

public enum SsPartType
{
	Normal		=	0,				/// Normal
	Root		=	1,				/// Root
	Null		=	2,				/// Null
	Bound		=	3,				/// Bound
	Sound		=	4,				/// Sound
	Num			=	5
};

public enum SsInheritanceType
{
	Parent		=	0,				/// Inherit Parent
	Self		=	1,				/// Inherit self
	Num			=	2
};


public enum SsInterpolationType
{
	None		=	0,				//! 補間なし
	Linear		=	1,				//! 線形補間
	Hermite		=	2,				//! エルミート補間
	Bezier		=	3,				//! ベジエ補間
	Num			=	4
};

public enum SsAlphaBlendOperation
{
	Non			=	0,
	Mix			=	1,
	Mul			=	2,
	Add			=	3,
	Sub			=	4,
	Num			=	5
};

public enum SsColorBlendOperation
{
	Non			=	0,
	Mix			=	1,
	Mul			=	2,
	Add			=	3,
	Sub			=	4,
	Num			=	5
};

public enum SsColorBlendTarget
{
	None		=	0,
	Overall		=	1,
	Vertex		=	2,
	Num			=	3
};

/// <summary>
/// Unlike the enums above, this one has no Num member.
/// </summary>
public enum SsAnimePlayDirection
{
	Forward				=	0,
	Reverse				=	1,
	RoundTrip			=	2,
	ReverseRoundTrip	=	3
};

public interface SsAttrValue
{
	// 値が入っているかどうか
	bool HasValue {
		get;
	}

	/// <summary>
	/// Index of the key this value refers to, readable and settable.
	/// </summary>
	int RefKeyIndex { get; set; }

	/// <summary>
	/// The value arrives boxed as object, so each implementation has to cast it to its own type.
	/// </summary>
	void SetValue(object v);
}

public interface SsAttrValueInterface
{
	/// <summary>
	/// Clone returns the interface type, so callers cast back to the concrete value type.
	/// </summary>
	SsAttrValueInterface Clone();
}
