/*
 * Keeps one display handler per profile slot and binds UI objects to them by matching each
 * object's name to an enum member. A static owner profile is the shared data source, and assigning
 * it re-attaches every handler to its stored label object. Awake stores the component in a static
 * field so static helpers can reach the handlers; those helpers do nothing until Awake has run.
 * The class also decides from elapsed time whether a return to the title is due, and records clock
 * readings on pause.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


[Serializable]
public class ParameterUserProfile : MonoBehaviour
{
    public enum Parameters
    {
        name_text,
        stone_text,
        point_text,
        exp_gauge,
        lv_text,
        lp_slider,
        lp_num_text,
        lp_time_text,
        username_text,
        num_requestfriend,
        num_freegasha,
        notice_gift,
        notice_mission,
        notice_notice,
        num_achievement
    }


    /// <summary>
    /// Every enum member has exactly one entry, so any parsed member found by AttachParameter has a
    /// handler and refreshView visits all fifteen.
    /// </summary>
    public Dictionary<ParameterUserProfile.Parameters, UserProfile_Base> parameter_collection = new Dictionary<ParameterUserProfile.Parameters, UserProfile_Base>
	    { 
		  {ParameterUserProfile.Parameters.name_text,new UserProfile_name_text()}, 
		  {ParameterUserProfile.Parameters.stone_text,new UserProfile_stone_text()}, 
		  {ParameterUserProfile.Parameters.point_text,new UserProfile_point_text()}, 
		  {ParameterUserProfile.Parameters.exp_gauge,new UserProfile_exp_gauge()}, 
		  {ParameterUserProfile.Parameters.lv_text,new UserProfile_lv_text()}, 
          {ParameterUserProfile.Parameters.lp_slider,new UserProfile_lp_slider()}, 
		  {ParameterUserProfile.Parameters.lp_num_text,new UserProfile_lp_num_text()}, 
		  {ParameterUserProfile.Parameters.lp_time_text,new UserProfile_lp_time_text()},
          {ParameterUserProfile.Parameters.username_text,new UserProfile_username_text()}, 
		  {ParameterUserProfile.Parameters.num_requestfriend,new UserProfile_RequestFriendNum_text()}, 
          {ParameterUserProfile.Parameters.num_freegasha,new UserProfile_FreeGasha()}, 
		  {ParameterUserProfile.Parameters.notice_gift,new UserProfile_PresentNum_text()},
          {ParameterUserProfile.Parameters.notice_mission,new UserProfile_NoticeMission_text()}, 
		  {ParameterUserProfile.Parameters.notice_notice,new UserProfile_NoticeNotice_text()},
          {ParameterUserProfile.Parameters.num_achievement,new UserProfile_AchivementNum_text()}, 

	    };



    public static ParameterUserProfile instance = null;

    //--------------------------------------------
    //  表示状態制御用の方便メソッド
    //--------------------------------------------
    public static void SetVisibilty(bool status){
        // Before Awake has stored an instance there is nothing to show or hide, so the call is
        // ignored.
        if (instance != null)
        {
            NGUITools.SetActive(instance.gameObject, status);
        }
    }

    public void AttachParameter( VALVORIASendMessageTelegram args )
    {

        // The object's name must spell an enum member exactly; an object named lv_text is handed
        // to the UserProfile_lv_text entry.
        Parameters parameter = MyRefretion.parseEnum<ParameterUserProfile.Parameters>(args.gameObject.name);

        if (parameter_collection.ContainsKey(parameter))
        {
            // refreshView later passes each handler's labelObject back into Attach to redraw it.
            parameter_collection[parameter].Attach(args.gameObject);
        }

    }

    private void Awake()
    {
        instance = this;
    }


    static UserProfile _OwnerProfile;
    public static UserProfile OwnerProfile
    {
        get
        {
            return _OwnerProfile;
        }
        set
        {

            // The new value is stored before the refresh so anything reading OwnerProfile during
            // the redraw sees it.
            _OwnerProfile = value;

            refreshView();
        }
    }

    public static DateTime NowDateTime
    {
        get
        {
            // Requires OwnerProfile to have been assigned; with none, reading the property throws.
            return _OwnerProfile.NowDateTime;
        }
    }

    public static String NowDateTimeZone
    {
        get
        {
            return _OwnerProfile.nowDataTime.timezone;
        }
    }

    private static void refreshView(){
        if (instance != null)
        {
            // All serves only to visit each entry; the lambda always returns true, so no entry is
            // skipped.
            instance.parameter_collection.All((KeyValuePair<Parameters, UserProfile_Base> c) => {
                c.Value.Attach(c.Value.labelObject);
                return true;
            });
        }
    }

    public static void UploadNameView()
    {
        if (instance != null)
        {
            instance.parameter_collection[ParameterUserProfile.Parameters.name_text].View();
        }
    }


    public static bool isJumpToTitle(){

        // Like NowDateTime, this needs OwnerProfile to be set.
        UserProfile data = OwnerProfile;

        bool IsLoginBonus = false;

        // default(DateTime) means no bonus is scheduled, so that case never counts.
        if (data.NormalNextLoginBonusDate != default(DateTime))
        {
            // The next bonus time must be strictly past: with next at 09:00:00 and now 09:00:01
            // the difference is 1 second, so the flag is set.
            if ((data.NowDateTime - data.NormalNextLoginBonusDate).TotalSeconds > 0)
            {
                IsLoginBonus = true;
            }
        }

        bool IsEventLoginBonus = false;

        if (data.EventNextLoginBonusDate != default(DateTime))
        {
            if ((data.NowDateTime - data.EventNextLoginBonusDate).TotalSeconds > 0)
            {
                IsEventLoginBonus = true;
            }
        }

        // デイリー更新
        bool IsChangeDay = false;

        // A day has changed once 24 hours have passed: start 10:00 and now 10:00 the next day
        // gives exactly 24.0, which passes the >= test.
        if ((data.NowDateTime - data.StartDateTime).TotalHours >= 24)
        {
            IsChangeDay = true;
        }

        Debug.Log(
            "...check@ isLoginbonus:{0}, isEventLoginbonus:{1}, isDaily:{2},",
            new object[] { IsLoginBonus, IsEventLoginBonus, IsChangeDay }
         );

        Debug.Log("          now:{0}, next:{1}", new object[] { data.NowDateTime, data.NormalNextLoginBonusDate });

        return (IsLoginBonus || IsEventLoginBonus || IsChangeDay);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Nothing in this class clears pause, so within this class only the first pause records
        // the times.
        if (pauseStatus && !pause)
        {
            pause = true;

            _UtcTime = DateTime.UtcNow;
            _RealTime = Time.realtimeSinceStartup;

        }
    }

    /// <summary>
    /// Wall-clock UTC and Unity's seconds-since-startup are captured together at the same pause.
    /// </summary>
    public static DateTime _UtcTime = default(DateTime);
    public static float _RealTime;
    public static bool pause = false;
};
