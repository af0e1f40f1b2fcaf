/*
 * Shows break-point notices as a stacked list. ReqInfo queues requests, and LateUpdate, once
 * OriginalParent is set, prunes destroyed entries, creates at most one notice per 0.2 s from the
 * queue and slides older notices down. A new notice of a type already shown takes over that
 * notice's count and running point total while the old one plays its out animation. Each created
 * notice passes the points it added to a registered callback and raises ReqGaugeEffect.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class BattleInfoManager : SystemBase<BattleInfoManager>
{
    static readonly float Interval = -90;
    static public readonly float AddDelay = 0.3f;
    GameObject _OriginalParent;
    GameObject _OriginalInfo;
    float mCreateTime = 0.0f;
    float mCreateInterval = 0.2f;
    private List<BattleInfoControll> mInfoList = new List<BattleInfoControll>();
    Queue<QueParam> mRequestQue = new Queue<QueParam>();
    struct CallBack
    {
        public GameObject mObj;
        public Action<int> mFunc;
    }
    /// <summary>
    /// The default holds no object, so DoAddBreakPointCB does nothing until SetAddBreakPointCB
    /// registers one; once that object is destroyed, Unity's null check stops the calls again.
    /// </summary>
    private CallBack mOnAddBreakPointCB = new CallBack { mFunc = (v) => { } };

    //--------------------------------------
    /// <summary>
    /// infoリストの親
    /// </summary>
    public GameObject OriginalParent { get { return _OriginalParent; } set { _OriginalParent = value; } }
    /// <summary>
    /// infoオブジェクト
    /// </summary>
    public GameObject OriginalInfo { get { return _OriginalInfo; } set { _OriginalInfo = value; } }
    public bool ReqGaugeEffect = false;

    //--------------------------------------

    public void SetAddBreakPointCB(GameObject obj, Action<int> cb)
    {
        mOnAddBreakPointCB = new CallBack { mObj = obj, mFunc = cb };
    }
    public void DoAddBreakPointCB(int point)
    {
        if (mOnAddBreakPointCB.mObj == null)
            return;
        mOnAddBreakPointCB.mFunc(point);
    }

        // Use this for initialization
    void Start ()
    {
    }
	
	void LateUpdate ()
    {
        if (OriginalParent == null)
        {
            return;
        }
        CheckInfoList();
        UpdateInfoList();
        AlignInfoList();
    }

    public void ReqInfo(ChrDefine.eBreakInfo type,int point)
    {
        mRequestQue.Enqueue(new QueParam { mType = type, mPoint = point });
    }

    private void CreateInfo(QueParam param)
    {
        if (OriginalParent == null)
        {
            Debug.LogError("BattleInfoManager : OriginalParent is null");
            return;
        }

        if (OriginalInfo == null)
        {
            Debug.LogWarning("CreateInfo original is not found");
            return;
        }

        GameObject objj = FactoryPrefab.Create(OriginalInfo, OriginalParent.transform, "BattlInfo", true);
        BattleInfoControll cmp = objj.GetComponent<BattleInfoControll>();

        // Newest notices are inserted at index 0, so the first match found is the most recent
        // notice of that type.
        int idx = CheckDrawInfoList(param.mType);

        //同タイプが無い時は新規作製
        if (idx == -1)
        {
            cmp.InfoType = param.mType;
            cmp.Point = param.mPoint;
            cmp.OrgPoint = param.mPoint;
            cmp.HappenCount = 1;

            objj.SetActive(true);

            CheckInfoList();

            mInfoList.Insert(0, cmp);

            DoAddBreakPointCB(cmp.Point);

            ReqGaugeEffect = true;
        }
        //同タイプがある場合は加算
        else
        {
            // The new notice shows the sum, e.g. an old total of 300 plus 50 shows 350 with the
            // count raised by one, but the callback below receives only the 50 just added.
            cmp.InfoType = mInfoList[idx].InfoType;

            cmp.HappenCount = mInfoList[idx].HappenCount;
            cmp.HappenCount++;
            cmp.Point = mInfoList[idx].Point + param.mPoint;

            cmp.PlayAnim(BattleInfoControll.eAnim.ADD);
            // The old notice stays in the list until it is destroyed, after which CheckInfoList
            // drops it.
            mInfoList[idx].PlayAnim(BattleInfoControll.eAnim.OUT);

            objj.SetActive(true);

            CheckInfoList();

            mInfoList.Insert(0, cmp);

            DoAddBreakPointCB(param.mPoint);

            ReqGaugeEffect = true;
        }
    }

    private void CheckInfoList()
    {
        int cnt = 0;
        while (cnt < mInfoList.Count)
        {
            // Destroyed components compare equal to null in Unity, so this removes notices that
            // have already gone away.
            if (mInfoList[cnt] == null)
            {
                mInfoList.RemoveAt(cnt);
            }
            else
            {
                cnt++;
            }
        }
    }


    private int CheckDrawInfoList(ChrDefine.eBreakInfo Info)
    {
        int ret = -1;

        for (int i = 0; i < mInfoList.Count; i++)
        {
            if (Info == mInfoList[i].InfoType)
            {
                ret = i;
                break;
            }
        }

        return ret;
    }

    private void UpdateInfoList()
    {
        // Counted down every frame, so the next queued request waits until mCreateInterval has
        // passed since the last creation.
        mCreateTime = Mathf.Max(mCreateTime - Time.deltaTime, 0.0f);

        if (mCreateTime <= 0.0f && mRequestQue.Count > 0)
        {
            CreateInfo(mRequestQue.Dequeue());
            mCreateTime = mCreateInterval;
        }
    }

    private void AlignInfoList()
    {
        for (int i = 0; i < mInfoList.Count; i++)
        {
            Vector3 pos = mInfoList[i].gameObject.transform.localPosition;

            if (i > 0)
            {
                // Entry 0 keeps its own position; later entries slide from the previous slot to
                // their own as the creation timer runs out. Just after a creation the timer is 0.2
                // and entry 1 sits at y 0, after 0.1 s it is at -45, and it settles at -90.
                pos.y = Mathf.Lerp((i - 1) * Interval, i * Interval, 1.0f - (mCreateTime / mCreateInterval));
            }

            mInfoList[i].gameObject.transform.localPosition = pos;
        }
    }

    public void InfoListAllOut()
    {
        for (int i = 0; i < mInfoList.Count; i++)
        {
            mInfoList[i].PlayAnim(BattleInfoControll.eAnim.OUT);
        }
    }

    struct QueParam
    {
        public ChrDefine.eBreakInfo mType;
        public int mPoint;
    }

}
