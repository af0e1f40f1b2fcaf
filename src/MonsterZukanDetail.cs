/*
 * Library-screen detail view that shows a master monster with most values masked. Assigning
 * mstMonster stores the record and fills the labels through Set. The first start or update frame
 * without a LibraryControll finds one, registers itself as its libraryDetail and hides itself;
 * Back shows the library view again and hides this panel.
 */
using UnityEngine;
using LitJson;

public class MonsterZukanDetail : MonsterDetail
{
	protected LibraryControll libControll				= null;

	/// <summary>
	/// Unlike SetMstMonster, which only calls SetParam, assigning here runs Set at once.
	/// </summary>
	public MstMonster mstMonster {
		get {
			return _mstMonster;
		}
		set {
			_mstMonster = value;
			Set();
		}
	}

	//=========================================================================
	// Unity関数.
	//=========================================================================
	protected override void awakeControll()
	{
		base.awakeControll();
	}
	//--------------------------
	protected override void startControll()
	{
		base.startControll();
		GetLibraryControll();
	}
	//--------------------------
	protected override void updateControll()
	{
		base.updateControll();
		GetLibraryControll();
	}

	//--------------------------
	protected override void destroyControll()
	{
		base.destroyControll();
	}

	protected override void OnBackButton()
	{
		if (libControll != null){
			libControll.SetView(true);
		}
		OnClose();
	}

	//表示/非表示切り替えのみ
	public void SetView(bool view){
		if(skillDialog != null) {
			skillDialog.CloseDialog();
		}
		NGUITools.SetActive(this.gameObject, view);
	}

	// 閉じる
	private void OnClose() {
		NGUITools.SetActive(this.gameObject, false);
	}

	// LibraryControllを取得
	private void GetLibraryControll() {
		// Checked every frame through updateControll; once found, the lookup is not repeated.
		if(!libControll) {
			libControll = FindObjectOfType<LibraryControll>();
			libControll.libraryDetail = this;
			OnClose();
		}
	}

	//ウィンドウに数値を設定
	private void Set() {
		// Level, experience, next level and HP always show question marks; only the name and
		// attack come from the record.
		levelLabel.text = string.Format("Lv???/???");
		experience_numLabel.text = string.Format("???");
		next_levelLabel.text = string.Format("???");
		HP_numLabel.text = string.Format("???");

		if(mstMonster != null) {
			chara_nameLabel.text = string.Format("{0}",mstMonster.name);
			attack_numLabel.text = string.Format("{0}",mstMonster.chara_mini_atk);
		}

		if(uiCardControll != null) {
			uiCardControll.mstMonster = _mstMonster;
		}

	}
}
