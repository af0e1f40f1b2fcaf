/*
 * Holds one character's hit points, attack count and skill cooldown count, clamping each on write,
 * and links them to on-screen gauges. AttachGauge stores a gauge and, for mini_status, fills the
 * stats from element, so setElements must come first. AddDamage shows a floating number and
 * subtracts from HitPoint; a negative amount heals.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class StatusController : MonoBehaviour {

    public enum GaugeType
    {
        mini_status
    }

	[SerializeField]
	int        mHitPoint;
	int        mHitPointOld;
    bool       mIsHitChange;
	int        mAtkCount;
	int        mSkillCount;
	public UriElement	element;

    /// <summary>
    /// Per-side maps from key to gauge type; getGaugeList picks one by tag and returns null for any
    /// other tag.
    /// </summary>
    static readonly Dictionary<string, GaugeType> mGaugeListPlayer = new Dictionary<string, GaugeType>() {
        {"HealthGaugePlayer", GaugeType.mini_status}
    };
    static readonly Dictionary<string, GaugeType> mGaugeListEnemy = new Dictionary<string, GaugeType>() {
        {"HealthGaugeEnemy", GaugeType.mini_status}
    };
	public Dictionary<GaugeType, GameObject> gaugeObjects = new Dictionary<GaugeType, GameObject>();

    public int HitPoint
    {
        get { return mHitPoint; }
        // Each write keeps the previous value, raises mIsHitChange and clamps into 0..HitPointMax;
        // with max 500, -20 stores 0 and 600 stores 500.
        set { 
            mHitPointOld = mHitPoint;
            mIsHitChange = true;
            mHitPoint = Math.Max(Math.Min(value, HitPointMax), 0);
        }
    }

    public int HitPointOld
    {
        get { return mHitPointOld; }
    }

    public bool IsHitChange
    {
        get { return mIsHitChange; }
        set { mIsHitChange = value; }
    }

    public int HitPointMax { get; set; }

    public int AtkCount
    {
        get { return mAtkCount; }
        set { mAtkCount = Math.Max(value, 0); }
    }

    public int AtkCountMax { get; private set; }
	
	public int SkillCount
	{
		get {return mSkillCount;}
		// Clamped to -1..SkillCountMax; isSkillOk passes only at exactly 0 unless BattleSystem
		// forces skills on.
		set { mSkillCount =  Math.Max( Math.Min(value, SkillCountMax), -1 );}
	}
	
	public int SkillCountMax{ get; private set; }
	
	public bool isSkillOk()
	{
		if(SystemBase<BattleSystem>.Instance.mForceSkillOk)
		{
			return true;
		}
		return SkillCount == 0;
	}

    public static Dictionary<string, GaugeType> getGaugeList(GameObject chara) {
        if (chara.tag == "Enemys")
        {
            return mGaugeListEnemy;
        }
        else if (chara.tag == "Players")
        {
            return mGaugeListPlayer;
        }
        return null;
    }

	
	public bool VisibleGauge{
		set{
			// All serves as a loop here: the predicate always returns true, so every listed type
			// is visited, and types without an entry or with a null object are skipped.
			getParentVisibleList().All(c=>{
				if(gaugeObjects.ContainsKey(c)){
					if(gaugeObjects[c] == null){
						return true;
					}
					gaugeObjects[c].SetActive(value);
				}
				return true;
			});
		}
	}
	List<GaugeType> getParentVisibleList(){ return new List<GaugeType>(){
			GaugeType.mini_status,
		};}
	
	public StatusController AttachGauge(GaugeType type, GameObject gauge){
		gaugeObjects[type] = gauge;
		Initialize(type);
		return this;
	}
	
	public StatusController setElements(UriElement val)
	{
		element = val;
		return this;
	}

    void Initialize(GaugeType type)
    {
        GameObject gauge = gaugeObjects[type]; 
		if(gauge != null){
			AppCharacter	chara;
			switch (type) {
			case GaugeType.mini_status:
				chara = base.gameObject.GetComponent<AppCharacter>();
	            Debug.Log("StatusController: hitpoint   = {0}", element.hitpoint);
	            // HitPointMax is set before HitPoint because the setter clamps to it; the old
	            // value and change flag are then reset so setup does not count as a hit.
	            HitPointMax   = element.hitpoint;
	            HitPoint      = HitPointMax;
	            mHitPointOld  = HitPoint;
	            mIsHitChange  = false;
	            SkillCount	  = SkillCountMax;
				if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()){
		            SkillCount	  = 1;	// 技クールタイムを変える
				}
				
				gauge.AddComponent<MiniStatusControll>().TargetChr = chara;
				break;
			default:
				break;
			}
		}
    }

    public void AddDamage(int point, GameObject obj, bool isFriendPower = false)
    {
        if(point != 0){
			ViewDamageLabel(point, obj);
	        HitPoint -= point;
		}
    }

    void ViewDamageLabel(int point, GameObject obj){
		// Shows the absolute amount using a string chosen by the target's tag, with bounce type 0
		// for damage and 1 for a heal; -30 shows 30 with type 1.
		int abspoint = point >= 0 ? point :  point * -1;
        string text = obj.tag == "Enemys" 
			? string.Format(LabelingGetter.add_damage_string_forenemy, abspoint)
			: string.Format(LabelingGetter.add_damage_string_forplayer, abspoint);
        AppLabeling.BouceType type = (AppLabeling.BouceType)(point >= 0 ? 0 : 1);
	
		// Passed as a delegate so the label fetches whichever battle camera is current when it
		// calls.
		Func<Camera> getCamera = ()=>{
			return SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();	
		};
        Debug.Log("ViewDamageLabel {0}", point);
        AppLabeling.View(obj, text, type, getCamera);
    }

    public void ViewPlayerDamage(int point, GameObject obj)
	{
		if(point != 0){
			ViewDamageLabel(point, obj);
		}
	}

	public bool isAlive(){
		return HitPoint > 0;
	}
}
