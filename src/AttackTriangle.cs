/*
 * Drives one triangle marker on the battle field. Awake finds the "triangle1" child, its tinted
 * mesh and three vertex objects. Callers place the vertices with setTrianglePointPos,
 * copyTrianglePointPos or UpdateAttackSelect. A start method (startAttackMiss, startAttackEnd or
 * startAttackMaked) then records each vertex's base position and outward step, and its matching
 * update method is called once per frame until it returns false; all three share TimeCount,
 * TimeMax, mBasePos and mMoveVec, so a new start call restarts whatever was running.
 * startTriangleMiss and startTriangleValue spawn UI judgement popups that a coroutine keeps over
 * the triangle's centre and destroys when their animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackTriangle : MonoBehaviour {
	// 三角形の頂点（mTrianglePoint の添字）
	enum mTriList { Pos0, Pos1, Pos2 }

	//----------------------------------------------------------
	//　三角形情報
	//----------------------------------------------------------
	public Vector3[]	mPositions;

	//----------------------------------------------------------
	//　タップ受け渡し情報
	//----------------------------------------------------------
	private	Queue<BattleSystem.TargetInfo>	mReqTargetInfo = new Queue<BattleSystem.TargetInfo>();

	/// <summary>
	/// Counts down from TimeMax during an animation; each update method subtracts Time.deltaTime
	/// and derives its progress from what is left.
	/// </summary>
	private float				TimeCount;
	/// <summary>
	/// Set only by startAttackMiss. updateAttackMiss does nothing while it is false, and
	/// chkAttackMiss reports it.
	/// </summary>
	private bool				mMiss;
	/// <summary>
	/// Set by OnSkill. While true, startAttackMiss returns at once, so no miss animation is
	/// prepared.
	/// </summary>
	private bool				mSkill;
	private bool				mItem;
	private bool				mEnemy;

	/// <summary>
	/// Line object handed to the start methods. Its KeepOutLine component is dragged along with the
	/// vertices, and destroyMyLine destroys it.
	/// </summary>
	GameObject					myLine;
	GameObject					mTriangle;
	/// <summary>
	/// Popup instances are non-null only while their popup is alive. updateAttackMiss keeps
	/// returning true while either one exists.
	/// </summary>
	GameObject					mTriangleValue;
	GameObject					mTriangleMiss;
	SkinnedMeshRenderer			mTriMesh_1;
	SkinnedMeshRenderer			mTriMesh_2;

	public int					mPri;

	//　エフェクトのアニメ切り替え名前
	string[]					anmName = { "good", "great", "perfecrt" };

	Vector3						mDir = Vector3.zero;
	Vector3						mDir0 = Vector3.zero;
	Vector3						mPos0 = Vector3.zero;
	/// <summary>
	/// Start positions and outward XZ offsets of the three vertices, captured by a start method and
	/// replayed each frame by the update methods.
	/// </summary>
	Vector3[]					mBasePos = new Vector3[3];
	Vector3[]					mMoveVec = new Vector3[3];
	/// <summary>
	/// Animation length in seconds, overwritten by each start method: 0.2 for miss, 0.3 for end,
	/// 0.75 for maked.
	/// </summary>
	float						TimeMax = 0.75f;
	/// <summary>
	/// Vertex objects indexed by mTriList. An entry stays null if its child is missing, and later
	/// code uses the entries without checking.
	/// </summary>
	GameObject[] mTrianglePoint = new GameObject[3];

	//--------------------------------------------------------------------
	//　初期化関連
	//--------------------------------------------------------------------
	// 初期化
	void Awake() {
		//	複数の三角形がある場合
		Transform tri = gameObject.transform.FindChild("triangle1");
		// Without a "triangle1" child, the mesh, the root and all vertices stay null.
		if (tri)
		{
			mTriangle = tri.gameObject;
			mTriMesh_1 = tri.gameObject.transform.FindChild("tri")
				.GetComponentInChildren<SkinnedMeshRenderer>();
			// The vertex objects are descendants of the triangle root, so moving mTriangle moves
			// them as well.
			Transform point = tri.gameObject.transform.FindChild("root/target1");
			if (point != null)
			{
				mTrianglePoint[(int)mTriList.Pos0] = point.gameObject;
			}
			point = tri.gameObject.transform.FindChild("root/target2");
			if (point != null)
			{
				mTrianglePoint[(int)mTriList.Pos1] = point.gameObject;
			}
			point = tri.gameObject.transform.FindChild("root/target3");
			if (point != null)
			{
				mTrianglePoint[(int)mTriList.Pos2] = point.gameObject;
			}
		}
	}

	// 有効化された時
	void OnEnable() {
		//　三角形を初期化
		EndProc();
	}
	
	// 無効化された時
	void OnDisable() {
	}

	//--------------------------------------------------------------------
	//　処理
	//--------------------------------------------------------------------
	// 更新された時
	void Update() {
	}

	// 最後に更新された時
	void LateUpdate() {
	}

	//--------------------------------------------------------------------
	//　イベント
	//--------------------------------------------------------------------
	public void OnSkill()
	{
		mSkill = true;
	}

	public void OnEnemy()
	{
		mEnemy = true;
	}

	public void OnItem()
	{
		mItem = true;
	}

	//--------------------------------------------------------------------
	//　三角形の色を設定する
	//--------------------------------------------------------------------
	public	void	setTriangleColor(Color col)
	{
		if (mTriMesh_1 != null)
		{
			mTriMesh_1.material.SetColor("_TintColor", 
					new Color(col.r, col.g, col.b, col.a));
		}
		if (mTriMesh_2 != null)
		{
			mTriMesh_2.material.SetColor("_TintColor", 
					new Color(col.r, col.g, col.b, col.a));
		}
	}

	//--------------------------------------------------------------------
	//　三角形の位置を変更する
	//--------------------------------------------------------------------
	public void setTrianglePointPos(int point, Vector3 Pos)
	{
		// Only indices 0 to 2 are accepted; anything else is ignored silently.
		if (point < 0 ) return;
		if (point > (int) mTriList.Pos2 ) return;
		Vector3		pos = Pos;
		pos.y = 0.1f;			// エリアより少し手前

		// Point 0 moves the whole triangle root and therefore its vertex children, so set it
		// before points 1 and 2, or it will shift them.
		if (point == 0)
		{
			mPos0 = pos;
			mTriangle.transform.position = pos;
		}
		else
		{
			mTrianglePoint[point].transform.position = pos;
		}
	}

	//--------------------------------------------------------------------
	//　三角形の位置を引数の三角形と同じにする
	//--------------------------------------------------------------------
	public void copyTrianglePointPos(AttackTriangle triangle)
	{
		mPos0 = triangle.mPos0;
		// The root is moved first, so the absolute vertex positions copied afterwards are not
		// shifted by it.
		mTriangle.transform.position = triangle.mPos0;
		mTrianglePoint[(int)mTriList.Pos0].transform.position
				= triangle.mTrianglePoint[(int)mTriList.Pos0].transform.position;
		mTrianglePoint[(int)mTriList.Pos1].transform.position
				= triangle.mTrianglePoint[(int)mTriList.Pos1].transform.position;
		mTrianglePoint[(int)mTriList.Pos2].transform.position
				= triangle.mTrianglePoint[(int)mTriList.Pos2].transform.position;
	}

	//--------------------------------------------------------------------
	//	ミス判定
	//--------------------------------------------------------------------
	public bool		chkAttackMiss()
	{
		return mMiss;
	}

	//--------------------------------------------------------------------
	//	miss判定を書く
	//--------------------------------------------------------------------
	public IEnumerator PlayAnim_TriangleMiss()
	{
		// Requires mTriangleMiss to be set, as startTriangleMiss does before starting this
		// coroutine.
		Animator anim = mTriangleMiss.GetComponent<Animator>();
		if (!anim)
		{
			Debug.Log("animator null");
			yield break;
		}

		// Layer 0's normalizedTime passes 1 after one full play of the current state. Until then
		// the popup is re-pinned to the triangle once per frame.
		while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f)
		{
			updateTriangleMiss();
			yield return new WaitForEndOfFrame();
		}

		// Clears mTriangleMiss, which lets updateAttackMiss report completion.
		destroyMiss();
		yield break;
	}

	//--------------------------------------------------------------------
	//	good判定を書く
	//--------------------------------------------------------------------
	public IEnumerator PlayAnim_TriangleValue()
	{
		Animator anim = mTriangleValue.GetComponent<Animator>();
		if (!anim)
		{
			Debug.Log("animator null");
			yield break;
		}

		while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f)
		{
			updateTriangleValue();
			yield return new WaitForEndOfFrame();
		}

		destroyValue();
		yield break;
	}

	//--------------------------------------------------------------------
	//	判定値の位置更新
	//--------------------------------------------------------------------
	public void		updateTriangleValue()
	{
		if (mTriangleValue)
		{
			// While a break game is running the popup is left where it is.
			if(SystemBase<BattleSystem>.Instance.mBreakGameStart == false)
			{
				Vector3		TargetPos = new Vector3(0,0,0);
				Vector3		Pos = new Vector3(0,0,0);

				//　ターゲット位置の設定
				Vector3 center = mTrianglePoint[(int)mTriList.Pos0].transform.position;
				center += mTrianglePoint[(int)mTriList.Pos1].transform.position;
				center += mTrianglePoint[(int)mTriList.Pos2].transform.position;
				center.x /= 3.0f;
				center.y /= 3.0f;
				center.z /= 3.0f;

				// 3D座標を2D座標に変換   
				TargetPos = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().WorldToViewportPoint(center);

				//	通常ビューへの変換
				TargetPos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(TargetPos);

				// 2D座標をピボット調整
				Pos.x =  (TargetPos.x - Screen.width * 0.5f) * (1280.0f/Screen.height);
				// Offsets from the screen centre are scaled to a 1280-tall reference and then
				// divided by 640, so the top edge maps to y=1 and the bottom edge to y=-1.
				Pos.y =  (TargetPos.y - Screen.height * 0.5f) * (1280.0f/Screen.height);
				// Example: on 1920x1080 with the target at x=1440, (1440-960)*(1280/1080)=568.9,
				// and 568.9/640 gives 0.889.
				Pos.x /=  640;			// 画面サイズに合わせた移動量になる
				Pos.y /=  640;
				Pos.z = 0.0f;

				mTriangleValue.transform.position = Pos;
			}
		}
	}

	//--------------------------------------------------------------------
	//	miss位置更新
	//--------------------------------------------------------------------
	public void		updateTriangleMiss()
	{
		// Same placement as updateTriangleValue, but the miss popup is also updated during a break
		// game.
		if (mTriangleMiss)
		{
			Vector3		TargetPos = new Vector3(0,0,0);
			Vector3		Pos = new Vector3(0,0,0);

			//　ターゲット位置の設定
			Vector3 center = mTrianglePoint[(int)mTriList.Pos0].transform.position;
			center += mTrianglePoint[(int)mTriList.Pos1].transform.position;
			center += mTrianglePoint[(int)mTriList.Pos2].transform.position;
			center.x /= 3.0f;
			center.y /= 3.0f;
			center.z /= 3.0f;

			// 3D座標を2D座標に変換   
			TargetPos = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().WorldToViewportPoint(center);

			//	通常ビューへの変換
			TargetPos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(TargetPos);

			// 2D座標をピボット調整
			Pos.x =  (TargetPos.x - Screen.width * 0.5f) * (1280.0f/Screen.height);
			Pos.y =  (TargetPos.y - Screen.height * 0.5f) * (1280.0f/Screen.height);
			Pos.x /=  640;			// 画面サイズに合わせた移動量になる
			Pos.y /=  640;
			Pos.z = 0.0f;

			mTriangleMiss.transform.position = Pos;
		}
	}

	//--------------------------------------------------------------------
	//	miss判定の開始をする
	//--------------------------------------------------------------------
	public void		startTriangleMiss()
	{
		GameObject parent = GameObject.Find("QuestMainMenu/UILayer/Panel/StandBox");
		GameObject original
			= SystemBase<BattleResManager>.Instance.GetLoadResource(
				LoaderSetting.ui_quest_asset, "UI_parts_anim_miss");
		// When creation fails nothing is stored and no coroutine runs.
		GameObject obj = FactoryPrefab.Create(original, parent);
		if(obj != null)
		{
			mTriangleMiss = obj;
			// アニメーションをするために再度有効にする
			mTriangleMiss.SetActive(false);
			mTriangleMiss.SetActive(true);
			// Placed once right away, so the first frame does not show the popup at its prefab
			// position.
			updateTriangleMiss();
			
			// The coroutine runs on this component; if this object is deactivated it stops, and
			// the popup then stays until destroyMiss is called.
			StartCoroutine(PlayAnim_TriangleMiss());
		}

	}

	//--------------------------------------------------------------------
	//	good判定の開始をする
	//--------------------------------------------------------------------
	public void		startTriangleValue(int type)
	{
		GameObject parent = GameObject.Find("QuestMainMenu/UILayer/Panel/StandBox");
		GameObject original
			= SystemBase<BattleResManager>.Instance.GetLoadResource(
				LoaderSetting.ui_quest_asset, "UI_parts_anim_value");
		GameObject obj = FactoryPrefab.Create(original, parent);
		if(obj != null)
		{
			mTriangleValue = obj;
			// All three triggers are cleared so only the one chosen below can fire.
			for(int elapse = 0; elapse < 3; elapse++)
			{
				mTriangleValue.GetComponent<Animator>().ResetTrigger(anmName[elapse]);
			}
			// Miss and unknown types set no trigger. For the other three, the type value itself
			// indexes anmName, so those enum values must fall in 0 to 2.
			switch(type)
			{
				default:
				case (int)BattleInformation.AttackMistake.Miss:
					break;
				case (int)BattleInformation.AttackMistake.Good:
				case (int)BattleInformation.AttackMistake.Great:
				case (int)BattleInformation.AttackMistake.Perfect:
					mTriangleValue.GetComponent<Animator>().SetTrigger(anmName[type]);
			
					break;
			}

			updateTriangleValue();

			StartCoroutine(PlayAnim_TriangleValue());
		}
	}

	//--------------------------------------------------------------------
	//　攻撃ミスの演出を開始する
	//--------------------------------------------------------------------
	public void		startAttackMiss(GameObject line)
	{
		// mMiss stays false here, so updateAttackMiss will return false right away.
		if(mSkill == true)
		{
			return;
		}

		// Only x and z are averaged; y keeps vertex 0's height, and the y of each offset is zeroed
		// below anyway.
		Vector3		center = mTrianglePoint[ (int)mTriList.Pos0 ] .transform.position;
		center.x  = (mTrianglePoint[(int)mTriList.Pos0].transform.position.x
					+ mTrianglePoint[(int)mTriList.Pos1].transform.position.x
					+ mTrianglePoint[(int)mTriList.Pos2].transform.position.x) / 3.0f;
		center.z  = (mTrianglePoint[(int)mTriList.Pos0].transform.position.z
					+ mTrianglePoint[(int)mTriList.Pos1].transform.position.z
					+ mTrianglePoint[(int)mTriList.Pos2].transform.position.z) / 3.0f;

		// Each vertex gets a unit direction away from the centre in the XZ plane, scaled to 2.5.
		// For a vertex 3 units along +x from the centre, it moves to 5.5 units out.
		for (int count = 0; count < (int)mTriList.Pos2 + 1; count++)
		{
			mBasePos[count] = mTrianglePoint[ count].transform.position;
			mMoveVec[count]   = (mBasePos[count] - center);
			mMoveVec[count].y = 0.0f;
			mMoveVec[count].Normalize();
			mMoveVec[count].x *= 2.5f;
			mMoveVec[count].z *= 2.5f;
		}
		myLine = line;
		// With TimeMax 0.2, the spread and fade last 0.2 seconds.
		TimeMax = 0.2f;
		TimeCount = TimeMax;
		mMiss = true;
	}

	//--------------------------------------------------------------------
	//　ミスの演出：更新
	//--------------------------------------------------------------------
	public bool		updateAttackMiss()
	{
		if (mMiss == false)
		{
			return false;
		}
		bool			result = true;
		float			move = 0f;
		Vector3[]		Pos  = new Vector3[3];

		// Progress is move = 1 - (t/T)^2, so motion is fast at first and slows to a stop. With
		// T=0.2 and 0.1 left, move is 0.75.
		TimeCount -= Time.deltaTime;
		if (TimeCount <= 0) 
		{
			// When time runs out, move snaps to exactly 1 so the vertices land on their final
			// offsets; result false marks the motion finished.
			move = 1.0f;
			result = false;
		}
		else
		{
			float	TimeCount1 = TimeCount;

			move = 1.0f - ((TimeCount1 * TimeCount1) / (TimeMax * TimeMax));	
		}

		for (int count = 0; count < (int)mTriList.Pos2 + 1; count++)
		{
			// Positions are rebuilt from mBasePos each frame rather than added to, so frame-time
			// jitter does not pile up.
			Pos[count] = mBasePos[count];
			Pos[count].x += mMoveVec[count].x * move;
			Pos[count].z += mMoveVec[count].z * move;
			mTrianglePoint[(int)count].transform.position = Pos[count];
		}
		Color		col = SystemBase<BattleSystem>.Instance.col_blue;
		// Alpha fades from the colour's own alpha at move 0 down to zero at move 1.
		col.a -= col.a * move;
		setTriangleColor(col);

		//	ラインの移動
		if (myLine)
		{
			KeepOutLine		line = myLine.GetComponent<KeepOutLine>();
			if (line != null)
			{
				// The line follows the moved vertices, and its three sides get the same UV value.
				line.setTriangleLineMissPos(Pos, move);
				line.setTriangleLineUV(0, 0.83334f);
				line.setTriangleLineUV(1, 0.83334f);
				line.setTriangleLineUV(2, 0.83334f);
			}
		}
		// Either popup still alive keeps the result true, even after the motion has finished.
		if (mTriangleValue)
		{
			// Good判定動作中は継続
			result = true;
		}
		if (mTriangleMiss)
		{
			// miss判定動作中は継続
			result = true;
		}

		return result;
	}

	//--------------------------------------------------------------------
	//　攻撃演出を開始する
	//--------------------------------------------------------------------
	public void		startAttackEnd(GameObject line)
	{
		// Same setup as startAttackMiss but with a 1.25 offset and 0.3 seconds. It neither sets
		// mMiss nor checks mSkill.
		Vector3		center = mTrianglePoint[ (int)mTriList.Pos0 ] .transform.position;
		center.x  = (mTrianglePoint[(int)mTriList.Pos0].transform.position.x
					+ mTrianglePoint[(int)mTriList.Pos1].transform.position.x
					+ mTrianglePoint[(int)mTriList.Pos2].transform.position.x) / 3.0f;
		center.z  = (mTrianglePoint[(int)mTriList.Pos0].transform.position.z
					+ mTrianglePoint[(int)mTriList.Pos1].transform.position.z
					+ mTrianglePoint[(int)mTriList.Pos2].transform.position.z) / 3.0f;

		for (int count = 0; count < (int)mTriList.Pos2 + 1; count++)
		{
			mBasePos[count] = mTrianglePoint[ count].transform.position;
			mMoveVec[count]   = (mBasePos[count] - center);
			mMoveVec[count].y = 0.0f;
			mMoveVec[count].Normalize();
			mMoveVec[count].x *= 1.25f;
			mMoveVec[count].z *= 1.25f;
		}
		myLine = line;
		TimeMax = 0.3f;
		TimeCount = TimeMax;
	}

	//--------------------------------------------------------------------
	//　攻撃演出を開始する
	//--------------------------------------------------------------------
	public void		startAttackMaked(GameObject line)
	{
		// Same setup with a 2.0 offset and 0.75 seconds.
		Vector3		center = mTrianglePoint[ (int)mTriList.Pos0 ] .transform.position;
		center.x  = (mTrianglePoint[(int)mTriList.Pos0].transform.position.x
					+ mTrianglePoint[(int)mTriList.Pos1].transform.position.x
					+ mTrianglePoint[(int)mTriList.Pos2].transform.position.x) / 3.0f;
		center.z  = (mTrianglePoint[(int)mTriList.Pos0].transform.position.z
					+ mTrianglePoint[(int)mTriList.Pos1].transform.position.z
					+ mTrianglePoint[(int)mTriList.Pos2].transform.position.z) / 3.0f;

		for (int count = 0; count < (int)mTriList.Pos2 + 1; count++)
		{
			mBasePos[count] = mTrianglePoint[ count].transform.position;
			mMoveVec[count]   = (mBasePos[count] - center);
			mMoveVec[count].y = 0.0f;
			mMoveVec[count].Normalize();
			mMoveVec[count].x *= 2.0f;
			mMoveVec[count].z *= 2.0f;
		}
		myLine = line;
		TimeMax = 0.75f;
		TimeCount = TimeMax;
	}

	//--------------------------------------------------------------------
	//　演出：更新
	//--------------------------------------------------------------------
	public bool		updateAttackEnd()
	{
		// Unlike updateAttackMiss, this has no mMiss gate and ignores popups: it returns false as
		// soon as time runs out, and it fades col_Attack.
		bool			result = true;
		float			move = 0f;
		Vector3[]		Pos  = new Vector3[3];

		TimeCount -= Time.deltaTime;
		if (TimeCount <= 0) 
		{
			move = 1.0f;
			result = false;
		}
		else
		{
			float	TimeCount1 = TimeCount;

			move = 1.0f - ((TimeCount1 * TimeCount1) / (TimeMax * TimeMax));	
		}

		for (int count = 0; count < (int)mTriList.Pos2 + 1; count++)
		{
			Pos[count] = mBasePos[count];
			Pos[count].x += mMoveVec[count].x * move;
			Pos[count].z += mMoveVec[count].z * move;
			mTrianglePoint[(int)count].transform.position = Pos[count];
		}
		Color		col = SystemBase<BattleSystem>.Instance.col_Attack;
		col.a -= col.a * move;
		setTriangleColor(col);

		//　ラインの移動
		if (myLine)
		{
			KeepOutLine		line = myLine.GetComponent<KeepOutLine>();
			if (line != null)
			{
				line.setTriangleLineMissPos(Pos, move);
			}
		}

		return result;
	}

	//--------------------------------------------------------------------
	//　演出：更新
	//--------------------------------------------------------------------
	public bool		updateAttackMaked()
	{
		// Same as updateAttackEnd, but it fades col_blue.
		bool			result = true;
		float			move = 0f;
		Vector3[]		Pos  = new Vector3[3];

		TimeCount -= Time.deltaTime;
		if (TimeCount <= 0) 
		{
			move = 1.0f;
			result = false;
		}
		else
		{
			float	TimeCount1 = TimeCount;

			move = 1.0f - ((TimeCount1 * TimeCount1) / (TimeMax * TimeMax));	
		}

		for (int count = 0; count < (int)mTriList.Pos2 + 1; count++)
		{
			Pos[count] = mBasePos[count];
			Pos[count].x += mMoveVec[count].x * move;
			Pos[count].z += mMoveVec[count].z * move;
			mTrianglePoint[(int)count].transform.position = Pos[count];
		}
		Color		col = SystemBase<BattleSystem>.Instance.col_blue;
		col.a -= col.a * move;
		setTriangleColor(col);

		//　ラインの移動
		if (myLine)
		{
			KeepOutLine		line = myLine.GetComponent<KeepOutLine>();
			if (line != null)
			{
				line.setTriangleLineMissPos(Pos, move);
			}
		}

		return result;
	}

	//--------------------------------------------------------------------
	//　三角演出セレクト更新処理
	//--------------------------------------------------------------------
	public void		UpdateAttackSelect()
	{
		// Vertex 2 follows the pointer. The screen point is projected |camera y| - 1 units deep
		// and then flattened to y 0.1.
		Camera		camera = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
		Vector3		Pos = Vector3.zero;

		if(camera != null)
		{
			Vector3 scr = Input.mousePosition;
			scr.z = Mathf.Abs(camera.transform.position.y) - 1;
			Pos = camera.ScreenToWorldPoint(scr);
			Pos.y = 0.1f;			// エリアより少し手前
		}
		// With no current camera, vertex 2 is moved to the world origin.
		mTrianglePoint[(int)mTriList.Pos2].transform.position = Pos;
	}

	//--------------------------------------------------------------------
	//　三角演出更新処理
	//--------------------------------------------------------------------
	public void		UpdateAttackTriangle()
	{
	}

	//--------------------------------------------------------------------
	//　マテリアルにUV値登録
	//--------------------------------------------------------------------
	void SetMaterialTexScale(GameObject obj, Vector2 uv) {
		obj.renderer.material.mainTextureScale = uv;
	}


	//------------------------------------------------------------
	//	移動方向を取得する
	//------------------------------------------------------------
	public Vector3 Dir 
	{
		// Backed by mDir0, which nothing else in this class reads or writes.
		get {return mDir0;}
		set {mDir0 = value;}
	}

	//------------------------------------------------------------
	//	位置を取得する
	//------------------------------------------------------------
	public Vector3 Pos 
	{
		// Shares mPos0 with setTrianglePointPos(0) and copyTrianglePointPos. Setting it does not
		// move any object.
		get {return mPos0;}
		set {mPos0 = value;}
	}

	//--------------------------------------------------------------------
	//　終了処理
	//--------------------------------------------------------------------
	private void EndProc() {
		// Called from OnEnable. It clears mDir and the pending queue but leaves mMiss, mSkill and
		// the timers as they were.
		mDir = Vector3.zero;
		mReqTargetInfo.Clear();
	}


	//--------------------------------------------------------------------
	//　good用表示を解放する
	//--------------------------------------------------------------------
	public void		destroyValue()
	{
		if(mTriangleValue)
		{
			// Destroy takes effect at the end of the frame, but the field is cleared at once, so
			// the checks in updateAttackMiss stop seeing the popup right away.
			Destroy (mTriangleValue);
		}
		mTriangleValue = null;
	}

	//--------------------------------------------------------------------
	//　miss用表示を解放する
	//--------------------------------------------------------------------
	public void		destroyMiss()
	{
		if(mTriangleMiss)
		{
			Destroy (mTriangleMiss);
		}
		mTriangleMiss = null;
	}

	//--------------------------------------------------------------------
	//　ライン用表示を解放する
	//--------------------------------------------------------------------
	public void		destroyMyLine()
	{
		// The line passed to a start method is destroyed here, so the caller must not destroy it
		// as well.
		if(myLine)
		{
			Destroy (myLine);
		}
		myLine = null;
	}
}
