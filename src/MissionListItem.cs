/*
 * Shows one mission row: SetMissionDetail fills the name, reward and progress labels and chooses
 * which of two buttons to show from the saved status. awakeControll finds the buttons and labels
 * by widget name and wires their clicks to the handlers, so it must run before SetMissionDetail
 * uses them. The detail button opens a dialog with the mission text, and the release button passes
 * the saved data to a MissionList found in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionListItem : UIControllBase 
{
    public GameObject btn_release;
    public GameObject btn_detail;
    public UILabel Label_mission_name;
    public UILabel Label_remuneration;
    public UILabel Label_situation;

    MissionDetail _missionDetail;

    MissionDetailData _missionDetailData; 

    #region Button handlers
    void OnDetailButton()
    {
        if (_missionDetail != null)
        {
            // The localized message is split on commas: part 0 is the dialog title and part 1 the
            // submit button text, so it needs at least one comma.
            string[] detailMsg = Messages.get(this.transform, "MissionList.MissionDetail", new List<object>().ToArray()).Split(',');
            Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector,DialogController.Customize>()
                {{DialogController.selector.submit,new DialogController.Customize(){text = detailMsg[1],action = delegate {
                DialogController.setActive(false);
            }}}};

            // The submit action only closes the dialog again.
            DialogController.setActive(new string[] { detailMsg[0], _missionDetail.detail }, customize);
        }
    }

    void OnReleaseButton()
    {
        MissionList missionList = FindObjectOfType<MissionList>();
        // Without saved progress data the click does nothing.
        if (_missionDetailData != null)
        {
            missionList.ReceiptReward(_missionDetailData);
        }
        
    }
    #endregion


    /// <summary>
    /// Sets the mission detail and its saved progress data.
    /// </summary>
    /// <param name="detail"></param>
    /// <param name="data"></param>
    public void SetMissionDetail(MissionDetail detail, MissionDetailData data = null)
    {
        _missionDetail = detail;
        _missionDetailData = data;

        // A null detail leaves the name and reward labels as they were.
        if (_missionDetail != null)
        {
            Label_mission_name.text = _missionDetail.content;
            Label_remuneration.text = _missionDetail.reward;
        }

        if (_missionDetailData != null)
        {
            // For example, clearCount 3 and needClearCount 5 show "3/5".
            Label_situation.text = string.Format("{0}/{1}", _missionDetailData.clearCount, _missionDetailData.needClearCount);

            // NotClear shows only the detail button, Cleared only the release button, Received
            // neither; any other status leaves both as they were.
            switch (_missionDetailData.status)
            {
                case MissionDetailData.MissionStatus.NotClear:
                    NGUITools.SetActive(btn_release.gameObject, false);
                    NGUITools.SetActive(btn_detail.gameObject, true);
                    break;
                case MissionDetailData.MissionStatus.Cleared:
                    NGUITools.SetActive(btn_release.gameObject, true);
                    NGUITools.SetActive(btn_detail.gameObject, false);
                    break;
                case MissionDetailData.MissionStatus.Received:
                    NGUITools.SetActive(btn_release.gameObject, false);
                    NGUITools.SetActive(btn_detail.gameObject, false);
                    break;
            }
        }
        else
        {
            // Without saved data the row is shown as not cleared.
            NGUITools.SetActive(btn_release.gameObject, false);
            NGUITools.SetActive(btn_detail.gameObject, true);
        }
    }

    protected override void awakeControll()
    {
        // Defaults to this item's own object when no child "btn_release" button is found;
        // btn_detail gets no such default.
        btn_release = this.gameObject;
        UIButton btn_release_obj = getWidgetContainer<UIButton>("btn_release");
        if (btn_release_obj)
        {
            btn_release = btn_release_obj.gameObject;
            AddEventTrigger(btn_release, this, "OnReleaseButton", "onClick");
        }

        // The same local is reused for the detail button lookup.
        btn_release_obj = getWidgetContainer<UIButton>("btn_detail");
        if (btn_release_obj)
        {
            btn_detail = btn_release_obj.gameObject;
            AddEventTrigger(btn_detail, this, "OnDetailButton", "onClick");
        }

        Label_mission_name = getWidget<UILabel>("mission_name");
        Label_remuneration = getWidget<UILabel>("remuneration");
        Label_situation = getWidget<UILabel>("situation");
    }

    /// <summary>
    /// Start, update and destroy need no work for this row.
    /// </summary>
    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
    }
}
