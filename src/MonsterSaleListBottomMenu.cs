using UnityEngine;

// 売却リストボトムメニュー.
public class MonsterSaleListBottomMenu : UIControllBase
{
	public UIButton btn_sale;							//売却ボタン.
	public UIButton btn_reset;							//リセットボタン.
	public UILabel sale_number;							//最大売却枚数
	public UILabel select_number;							//売却枚数.
	/// <summary>
	/// 表示設定.
	/// </summary>
	/// <param name="flag">表示 true 非表示 false</param>
	public void SetView( bool flag )
	{
		NGUITools.SetActive( this.gameObject, flag );
	}

	/// <summary>
	/// 売却ボタン表示
	/// </summary>
	/// <param name="flag">表示 true 非表示 false</param>
	public void SetSaleButtonEnable(bool flag)
	{
		// Acts on the button's GameObject, so this must run after awakeControll has filled
		// btn_sale.
		SetButtonEnagle( this.btn_sale.gameObject, flag);
	}

	/// <summary>
	/// リセットボタン表示
	/// </summary>
	/// <param name="flag">表示 true 非表示 false</param>
	public void SetResetButtonEnable(bool flag)
	{
		SetButtonEnagle( this.btn_reset.gameObject, flag);
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void awakeControll()
	{
		// Fields are overwritten here from the child widgets named btn_sale, btn_reset,
		// sale_number and select_number, so inspector assignments are replaced and the hierarchy
		// must keep these names.
		this.btn_sale				= getWidgetContainer<UIButton>("btn_sale");
		this.btn_reset				= getWidgetContainer<UIButton>("btn_reset");
		this.sale_number			= getWidget<UILabel>( "sale_number" );
		this.select_number			= getWidget<UILabel>( "select_number" );
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	protected override void startControll()
	{}

	/// <summary>
	/// Empty overrides are kept because the base class requires these hooks.
	/// </summary>
	protected override void updateControll()
	{}
	
	protected override void destroyControll()
	{}
}
