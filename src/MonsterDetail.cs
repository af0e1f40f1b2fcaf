/*
 * Shows one monster's detail panel. awakeControll binds the buttons, looks up the labels and
 * rebirth sprites by name, and builds a light, a character camera and a rotate collider.
 * SetMstMonster and SetTrnMonster both store the record and call the virtual SetParam hook so
 * subclasses can fill the labels. They also pass the record to the card control if one exists,
 * close any open skill dialog and reset the character model. The card is built lazily: CreateIcon
 * swaps a placeholder named card_01 for an instance of the card prefab, and InitCardControll or
 * Attach_CardPrefab trigger it once a prefab is known.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MonsterDetail : UIControllBase
{
	/// <summary>
	/// Card prefab remembered by CreateIcon and Attach_CardPrefab; InitCardControll builds the card
	/// only when this is set.
	/// </summary>
	UnityEngine.Object	prefabCard                  = null;
	UnityEngine.Object	prefabSkillWin				= null;
	/// <summary>
	/// Created on the first skill or ability press and reused after that; closed whenever a new
	/// monster is set or back is pressed.
	/// </summary>
	protected SkillDialog skillDialog				= null;

	protected UIEventTrigger sp_btnMessage			= null;
	protected UIEventTrigger ability_btnMessage		= null;

	protected UILabel levelLabel                    = null;
	protected UILabel chara_nameLabel               = null;
	protected UILabel attack_numLabel               = null;
	protected UILabel defense_numLabel              = null;
	protected UILabel experience_numLabel           = null;
	protected UILabel next_levelLabel               = null;

	protected UILabel cost_numLabel					= null;
	protected UILabel HP_numLabel                   = null;
	protected UILabel job_categoryLabel             = null;

	/// <summary>
	/// Four limit-break markers: SetMaxLimitbreakCount shows the first max of them, and
	/// SetLimitbreakCount lights the first count of them.
	/// </summary>
	protected UISprite rebirth_01                   = null;
	protected UISprite rebirth_02                   = null;
	protected UISprite rebirth_03                   = null;
	protected UISprite rebirth_04                   = null;

	protected UICardControll uiCardControll			= null;

	protected MstMonster		_mstMonster			= null;
	protected TrnMonster		_trnMonster			= null;

	/// <summary>
	/// No field backs this, so each access calls MstDefinesGetter.GetCommon again.
	/// </summary>
	protected MstDefines mstDefines {
		get {
			return MstDefinesGetter.GetCommon();
		}
	}

	/// <summary>
	/// Hook that subclasses override to fill the labels; both setters call it after storing the
	/// record, so _mstMonster and _trnMonster are already current when it runs.
	/// </summary>
	protected virtual void SetParam() {}

	protected virtual void OnBackButton()
	{
		if (skillDialog != null){
			skillDialog.CloseDialog();
		}
	}

	/// <summary>
	/// Creates the dialog under this transform on first use; the second null check covers
	/// CreateDialog giving back null, in which case the press does nothing.
	/// </summary>
	protected virtual void OnSkillButton()
	{
        if (skillDialog == null)
        {
			skillDialog = SkillDialog.CreateDialog(this.transform, prefabSkillWin);
        }

        if (skillDialog != null)
        {
			skillDialog.OpenDialog();
		}
	}

	/// <summary>
	/// Same path as OnSkillButton, opening the same shared dialog instance.
	/// </summary>
	protected virtual void OnAbilityButton()
	{
        if (skillDialog == null)
        {
			skillDialog = SkillDialog.CreateDialog(this.transform, prefabSkillWin);
        }

        if (skillDialog != null)
        {
			skillDialog.OpenDialog();
		}
	}


	/// <summary>
	/// Turning the camera off hides the 3D model without destroying it; before awakeControll has
	/// created the camera, this does nothing.
	/// </summary>
	public void SetCharactorVisibility(bool view) {
		if(charaCamera) {
			charaCamera.enabled = view;
		}
	}

	/// <summary>
	/// Must be set before the first skill or ability press, because the dialog is created from this
	/// prefab then and is not rebuilt afterwards.
	/// </summary>
	public void SetPrefabSkillWin(UnityEngine.Object prefab) {
		prefabSkillWin = prefab;
	}

	/// <summary>
	/// Runs the build only while uiCardControll is null, so later calls just record the prefab. The
	/// new card takes card_01's parent and its local position, rotation and scale, then card_01 is
	/// destroyed.
	/// </summary>
	public void CreateIcon(UnityEngine.Object prefab)
	{
		prefabCard = prefab;
		if(uiCardControll == null && prefab != null)
		{
			// card_01 must exist; its parent becomes the card's parent.
			Transform srcCardRoot = findObject<Transform>("card_01");

			GameObject cardInstance = GameObject.Instantiate(prefab) as GameObject;
			SetParent(cardInstance, srcCardRoot.parent.gameObject);

			uiCardControll = cardInstance.AddComponent<UICardControll>();
			if(uiCardControll) {
				Transform uitf = uiCardControll.transform;
				uitf.localPosition = srcCardRoot.localPosition;
				uitf.localRotation = srcCardRoot.localRotation;
				uitf.localScale = srcCardRoot.localScale;
				// The placeholder is removed only after its transform values have been copied onto
				// the card.
				GameObject.Destroy(srcCardRoot.gameObject);
			}
		}
	}

	public void SetMstMonster(MstMonster mstMonster)
	{
		// Stored before SetParam so the hook sees the new record; null is accepted and passed
		// through to the card.
		_mstMonster = mstMonster;
		SetParam();

		if(uiCardControll != null)
		{
			uiCardControll.mstMonster = mstMonster;
		}

		if(skillDialog != null) {
			skillDialog.CloseDialog();
		}

		CharaModelSetting();
	}

	public void SetTrnMonster(TrnMonster trnMonster)
	{
		_trnMonster = trnMonster;
		if(_trnMonster != null) {
			// The master record is looked up with the owned monster's inventoryId as a string key;
			// a null trnMonster leaves the previous _mstMonster in place.
			_mstMonster = MstMonsterGetter.table(_trnMonster.inventoryId.ToString());
		}
		SetParam();

		if(uiCardControll != null) {
			uiCardControll.trnMonster = _trnMonster;
		}

		if(skillDialog != null) {
			skillDialog.CloseDialog();
		}
		CharaModelSetting();
	}

	/// <summary>
	/// Builds the card from the stored prefab, then re-applies _mstMonster, so a card created after
	/// a monster was set still shows it.
	/// </summary>
	protected void InitCardControll() {
		if (prefabCard) {
			CreateIcon(prefabCard);
			SetMstMonster(this._mstMonster);

		}
	}

	/// <summary>
	/// Example: max 2 shows rebirth_01 and rebirth_02 and hides 03 and 04, while max 0 hides all
	/// four. Missing sprites are skipped.
	/// </summary>
	protected void SetMaxLimitbreakCount(int max) {
		if(rebirth_01 != null) {
			NGUITools.SetActive(rebirth_01.gameObject, 1 <= max);
		}

		if(rebirth_02 != null) {
			NGUITools.SetActive(rebirth_02.gameObject, 2 <= max);
		}

		if(rebirth_03 != null) {
			NGUITools.SetActive(rebirth_03.gameObject, 3 <= max);
		}

		if(rebirth_04 != null) {
			NGUITools.SetActive(rebirth_04.gameObject, 4 <= max);
		}
	}

	/// <summary>
	/// Example: count 3 gives on, on, on, off. Only the sprite name changes; visibility is left to
	/// SetMaxLimitbreakCount.
	/// </summary>
	protected void SetLimitbreakCount(int count) {
		if(rebirth_01 != null) {
			rebirth_01.spriteName = (1 <= count) ? "icon_rebirth_on":"icon_rebirth_off";
		}
		if(rebirth_02 != null) {
			rebirth_02.spriteName = (2 <= count) ? "icon_rebirth_on":"icon_rebirth_off";
		}
		if(rebirth_03 != null) {
			rebirth_03.spriteName = (3 <= count) ? "icon_rebirth_on":"icon_rebirth_off";
		}
		if(rebirth_04 != null) {
			rebirth_04.spriteName = (4 <= count) ? "icon_rebirth_on":"icon_rebirth_off";
		}
	}

	protected void CharaModelSetting() {
		// Acts only when the rotate collider and camera exist and charaload is false: it destroys
		// any current model and sets charaload, so later calls do nothing until awakeControll
		// clears the flag again.
		if(charaRotate != null && charaCamera != null && charaload == false) {
			if(charaModel != null) {
				GameObject.Destroy(charaModel);
				charaModel = null;
			}

			charaload = true;
		}
	}

	/// <summary>
	/// Coroutine: when mst is not null, it yields to the end of each frame for as long as
	/// loop.Next() returns true (the function given to TryLoop reports that the loader is not yet
	/// loaded), then hands LoadAsyncResult to SetCharactorModel.
	/// </summary>
	protected IEnumerator CharaModelLoad(MstMonster mst) {
		if(mst != null) {
			FactoryAssetFromAssetBundle<GameObject> loader = new FactoryAssetFromAssetBundle<GameObject>();
			TryLoop loop = new TryLoop().setMethod(new Func<bool>(()=>{
				return loader.isLoaded == false;
			}));
			while(loop.Next()) {
				yield return new WaitForEndOfFrame();
			}

			SetCharactorModel(loader.LoadAsyncResult);
		}
	}

	/// <summary>
	/// Parents the model under this object and raises the camera by 600 local units; each call with
	/// a model adds another 600. If the rotate collider exists, the model is given to it and turned
	/// 180 degrees about the down axis. A null object only clears charaModel.
	/// </summary>
	protected void SetCharactorModel(GameObject gobj) {
		charaModel = gobj;
		if(charaModel) {
			charaModel.transform.parent = this.transform;
			Vector3 pos = charaCamera.transform.localPosition;
			pos.y += 600.0f;
			charaCamera.transform.localPosition = pos;

			if(charaRotate) {
				charaRotate.viewcharacter = charaModel;
				charaModel.transform.Rotate(Vector3.down, 180);
			}
		}
	}

	/// <summary>
	/// Message handler that takes the card prefab from the telegram; it builds the card only if
	/// none exists yet, so a later telegram replaces the stored prefab but not the card.
	/// </summary>
	protected void Attach_CardPrefab(VALVORIASendMessageTelegram arg) {
		prefabCard = arg.gameObject;
		if(prefabCard && uiCardControll == null) {
			InitCardControll();
		}
	}

	protected GameObject charaModel = null;
	protected CharaRotate charaRotate = null;
	protected Camera charaCamera = null;
	/// <summary>
	/// Guard for CharaModelSetting; set true there and reset to false at the end of awakeControll.
	/// </summary>
	protected bool charaload		= false;
	//=========================================================================
	// Unity関数.
	//=========================================================================
	protected override void awakeControll()
	{
		Transform uiTemp = null;

        // Buttons are bound by method name string, so renaming OnBackButton, OnSkillButton or
        // OnAbilityButton breaks the binding; a missing widget leaves its button unbound.
        uiTemp = getWidgetTransform<UIWidget>("UI_back_btn_01");
		if(uiTemp)
		{
			AddEventTrigger(uiTemp.gameObject, this, "OnBackButton", "onClick");
		}

		uiTemp = getWidgetTransform<UIWidget>("sp_btn");
		if(uiTemp)
		{
			sp_btnMessage = AddEventTrigger(uiTemp.gameObject, this, "OnSkillButton", "onClick");
		}

		uiTemp = getWidgetTransform<UIWidget>("ability_btn");
		if(uiTemp)
		{
			ability_btnMessage = AddEventTrigger(uiTemp.gameObject, this, "OnAbilityButton", "onClick");
		}


        //カード以下のオブジェクト情報を保管
		levelLabel						= getWidget<UILabel>("level");
		chara_nameLabel					= getWidget<UILabel>("chara_name");
		attack_numLabel					= getWidget<UILabel>("attack_num");
		defense_numLabel				= getWidget<UILabel>("defense_num");
		experience_numLabel				= getWidget<UILabel>("experience_num");
		next_levelLabel					= getWidget<UILabel>("next_level");
		cost_numLabel					= getWidget<UILabel>("cost_num");
		HP_numLabel						= getWidget<UILabel>("HP_num");
		job_categoryLabel				= getWidget<UILabel>("job_category");
		rebirth_01						= getWidget<UISprite>("rebirth_01");
		rebirth_02						= getWidget<UISprite>("rebirth_02");
		rebirth_03						= getWidget<UISprite>("rebirth_03");
		rebirth_04						= getWidget<UISprite>("rebirth_04");

		//キャラ表示用カメラ、ライトの生成
		UnityEngine.Object	main_prefab;
		GameObject tempObject = null;
		GameObject parent = this.gameObject;

		// The light, camera and rotate collider are each created only if their prefab loads; a
		// missing prefab leaves the matching field null, and CharaModelSetting then skips the
		// model.
		main_prefab	= Resources.Load("Prefabs/Camera/Light1");
		if(main_prefab != null) {
			tempObject = GameObject.Instantiate( main_prefab ) as GameObject;
			SetParent(tempObject, parent);
			((UnityEngine.Object)tempObject).name = "Light1";
			tempObject.transform.localPosition	 = new Vector3(0.0f, 5.0F, 0.0f);
			tempObject.transform.localEulerAngles = new Vector3(40.0f, 0.0f, 0.0f);
		}

		main_prefab	= Resources.Load("Prefabs/Camera/Camera_HomeCharacter");
		if(main_prefab != null) {
			tempObject = GameObject.Instantiate( main_prefab ) as GameObject;
			SetParent(tempObject, parent);
			((UnityEngine.Object)tempObject).name = "cam:main";
			charaCamera = tempObject.GetComponent<Camera>();
			charaCamera.depth = 10.0F;
			charaCamera.nearClipPlane = -100.0f;
			charaCamera.farClipPlane = 100.0f;
			// The camera starts hidden until SetCharactorVisibility turns it on.
			charaCamera.enabled = false;
		}

		UnityEngine.Object prefab = Resources.Load("Prefabs/Parts/System/TouchCampus/Campus_Homecharacter");
		if(prefab != null) {
			tempObject = GameObject.Instantiate( prefab ) as GameObject;
			SetParent(tempObject, parent);
			charaRotate = tempObject.AddComponent<CharaRotate>();
			((UnityEngine.Object)tempObject).name = "character_rotate_collider";
			tempObject.transform.localPosition = new Vector3(-400.0F, 5.0F, 0.0F);
			// Takes the parent's layer; the box collider, if present, is sized 420 by 600 to form
			// the drag area.
			tempObject.layer = parent.layer;
			BoxCollider bcol = tempObject.GetComponent<BoxCollider>();
			if(bcol) {
				bcol.size = new Vector3(420.0F, 600.0F, 0.0F);
			}

		}
		// Cleared last so the next CharaModelSetting call can run.
		charaload = false;
	}
	//--------------------------
	protected override void startControll()
	{
		
	}
	//--------------------------
	protected override void updateControll()
	{
		
	}

	//--------------------------
	protected override void destroyControll()
	{

	}
}
