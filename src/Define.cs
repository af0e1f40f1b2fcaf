/*
 * Collects game-wide constants in one static class: default category and stage numbers, boot
 * timings, resource folder paths, object tags, layer indices, the fixed screen size, dialog and
 * information text layout, deck, rebirth and evolution limits, and two enums that alias ChrDefine
 * flag bits. The fields are static readonly rather than const, so they are evaluated when the type
 * initializes and are read at runtime instead of being inlined at each use.
 */
using UnityEngine;

public static class Define
{
	public static readonly int _default_categ_number = 1;
	public static readonly int _default_stage_number = 1;
	/// <summary>
	/// Five timing values, read by position, so callers depend on both the order and the count.
	/// </summary>
	public static readonly float[] _boot_scene_time_collection = {0.5f, 1f, 0.5f, 0f, 0.8f};

	public static readonly string _folder_character = "Prefabs/Enemy";
	public static readonly string _folder_effect = "Prefabs/Effect/mm";
	public static readonly string _folder_sound = "Sound/BGM";

	public static readonly string _tag_players = "Players";
	public static readonly string _tag_enemys = "Enemys";
	public static readonly string _tag_items = "Items";

	public static readonly string _setting_common = "common";

    /// <summary>
    /// Unity layer indices run from 0 to 31, so every layer value here must stay in that range and
    /// match a layer defined in the project.
    /// </summary>
    public static readonly int _layer_Layer3D = 9;
	public static readonly int _layer_UIBack = 10;
    public static readonly int _layer_Screen = 20;
    public static readonly int _layer_Map = 21;
    public static readonly int _layer_Field = 22;
    public static readonly int _layer_Cutin = 23;
	
	// 環境毎の固定値
	public static readonly int screen_manualHeight = 800;
	/// <summary>
	/// The height of 800 is greater than the width of 600, so the fixed reference size is portrait.
	/// </summary>
	public static readonly int screen_manualWidth = 600;
	
	// テロップのフェードインアウト基準アルファ値
	public static readonly float _telop_alpha_offscreen = 0.7f;
	
	// ゲームスタートリテイクアニメーション ズームイン→視線切り替え→ズームアウト→敵いったら戦闘開始
    public static readonly float[] _gamestart_timers = {2.0f, 1f, 3.5f, 3f};

	// ダイアログメッセージフォーマット
	public static readonly string _dialog_head_text = "Information";
	/// <summary>
	/// A format of "{0}" passes the message through string.Format unchanged, so these formats only
	/// add text when a prefix or suffix is put around the placeholder.
	/// </summary>
	public static readonly string _dialog_head_message_format = "{0}";
	public static readonly string _dialog_message_format = "{0}";
	public static readonly int _dialog_margin_height = 50;
	public static readonly int _dialog_margin_width = 100;
	public static readonly int _dialog_maxLineCount = 10;
    /// <summary>
    /// Unlike the dialog format, this one puts a fixed prefix before the message.
    /// </summary>
    public static readonly string _information_message_format = "[6d6d6d]{0}";
	public static readonly int _information_margin_height = 0;
    public static readonly int _information_margin_width = 100;
    public static readonly int _information_maxLineCount = 4;
    public static readonly float _information_message_closetime = 3f;


    /// <summary>
    /// The lobby information values equal the battle information values, but they are separate
    /// fields and can be tuned independently.
    /// </summary>
    public static readonly string _lobby_information_message_format = "{0}";
    public static readonly int _lobby_information_margin_height = 0;
    public static readonly int _lobby_information_margin_width = 100;
    public static readonly int _lobby_information_maxLineCount = 4;
    public static readonly float _lobby_information_message_closetime = 3f;

	// twitter
	public static readonly string _twitter_key = "YOUR_TWITTER_CONSUMER_KEY";
	public static readonly string _twitter_secret = "YOUR_TWITTER_CONSUMER_SECRET";

	// ユニットが配置出来る数
	public static readonly int _deck_unit_num = 9;

	// 転生上限
	public static readonly int _rebirth_max = 4;

	// 進化用の素材MAX数
	public static readonly int _evolution_material_max = 5;

	/// <summary>mChrF bits (the ChrDefine.CHRF word) set by the collision and death code.</summary>
	public enum cf_e : uint
	{
		/// <summary>
		/// Each member takes its value from a ChrDefine.CHRF constant, so a cf_e value can be
		/// tested against the same flag word as the CHRF bits.
		/// </summary>
		KILL = ChrDefine.CHRF.DEAD,				// 死亡
		TARGETING = ChrDefine.CHRF.ENENTRY,		// 狙える（死亡で外れる）
		/// <summary>
		/// REFLECTION uses the unnamed _30 bit rather than a named CHRF flag.
		/// </summary>
		REFLECTION = ChrDefine.CHRF._30,		// ぶつかったら跳ね返る
	}

	/// <summary>mNotF bits (the ChrDefine.NOTF word) of the push after a collision.</summary>
	public enum ncf_e : uint
	{
		/// <summary>
		/// IMPULSE uses the unnamed NOTF._28 bit, while REPUSH reuses the named PUSHBACK bit.
		/// </summary>
		IMPULSE = ChrDefine.NOTF._28,			// ぶつけられた勢い
		REPUSH = ChrDefine.NOTF.PUSHBACK,		// 押し返し
	}
}
