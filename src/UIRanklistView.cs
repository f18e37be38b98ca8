/*
 * Shows a season ranking list and forwards tab, tip and award button clicks as UIDispatcher
 * events. Other code drives it through SetUI for the rows and one of SetUIRemainingtime,
 * SetUIEmpty or SetUIHistorymark for the tab state. Each of these three calls SetSwitchover with
 * state 0, 1 or 2, which highlights that tab's background and remembers it in targetIndex. While
 * the view is open, OnUpdate redraws the remaining-time label about once a second from
 * m_remainingtime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIRanklistView
/// </summary>
public class UIRanklistView : UIWindowViewBase
{
    [SerializeField]
    GameObject currseasonbtn;
    [SerializeField]
    public GameObject lastseasonbtn;
    [SerializeField]
    GameObject endlesshistorybtn;
    [SerializeField]
    GameObject receiveawardbtn;
    [SerializeField]
    GameObject AlreadyReceiveawardbtn;
    /// <summary>
    /// Pressed and normal backgrounds indexed by tab state; both arrays need entries for indexes 0
    /// to 2.
    /// </summary>
    [SerializeField]
    GameObject[] BackgroundPresses;
    [SerializeField]
    GameObject[] BackgroundNormals;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private AdvenceListContent AdvenceList;

    [SerializeField]
    private GameObject Currseason;

    [SerializeField]
    private UILabel lblremainingtime;

    [SerializeField]
    private GameObject lblcountdowmover;

    [SerializeField]
    private UILabel lblNoDataDesc;
    /// <summary>
    /// 底部返回
    /// </summary>
    [SerializeField] 
    private GameObject Bottombox;

    [SerializeField]
    private UILabel lblMyRank;

    /// <summary>
    /// 领取奖励灰色背景
    /// </summary>
    [SerializeField]
    private GameObject receiveawardGrayBackground;

    [SerializeField]
    public GameObject UIRankPlayerInfoFrame;

    //排行榜预告相关
    [SerializeField] private GameObject NoRankTipRoot;

    public GameObject guideDefaultObj;

    public Animation ItemGridAnimation;
    public GameObject ranktipbtn;

    /// <summary>
    /// Remaining time as passed to SetUIRemainingtime; GetTimeFormatOut reads it as a number of
    /// days.
    /// </summary>
    int m_remainingtime;

    /// <summary>
    /// Time.time at which the next countdown redraw is due; starting at 0 makes the first Update
    /// redraw at once.
    /// </summary>
    private float countdowntime;

    /// <summary>
    /// Tab state currently highlighted; it starts at 1, so the first SetBtnClickState clears index
    /// 1 before highlighting the new state.
    /// </summary>
    int targetIndex = 1;

    protected override void OnStart()
    {
        base.OnStart();
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIRanklistView, this);
    }

    protected override void OnOpen()
    {

    }

    protected override void OnClickBtn(GameObject go)
    {
        // Buttons are matched by name, case-insensitively; the first match dispatches and nothing
        // else happens here.
        if (currseasonbtn != null && go.name.Equals(currseasonbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRanklistView_currseasonbtn");
        }
        else if (lastseasonbtn != null && go.name.Equals(lastseasonbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRanklistView_lastseasonbtn");
        }
        else if (endlesshistorybtn != null && go.name.Equals(endlesshistorybtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRanklistView_endlesshistorybtn");
        }
        else if (ranktipbtn != null && go.name.Equals(ranktipbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRanklistView_ranktipbtn");
        }
        else if (receiveawardbtn != null && go.name.Equals(receiveawardbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRanklistView_receiveawardbtnbtn");
        }
    }

    protected override void OnUpdate()
    {
        // Limits the label redraw to about once per second instead of every frame.
        if (Time.time > countdowntime)
        {
			Onshowremainingtime();
			countdowntime = Time.time + 1.0f;
        }
    }

    public void SetUI(rankdata[] datas)
    {
		ShowCurrseason(datas);
    }

    /// <summary>
    /// Countdown state: hides the bottom bar and the ended label, selects state 0, stores the time
    /// and shows it right away instead of waiting for Update.
    /// </summary>
    public void SetUIRemainingtime(int time)
    {
        Bottombox.SetActive(false);
        lblcountdowmover.gameObject.SetActive(false);
        lblremainingtime.gameObject.SetActive(true);
        SetSwitchover(0);
        m_remainingtime = time;
        Onshowremainingtime();
    }

    /// <summary>
    /// Ended state: selects state 1, swaps the countdown label for the ended label and fills the
    /// player's rank and award area.
    /// </summary>
    public void SetUIEmpty(int myrank, int recv_award)
    {
        SetSwitchover(1);
        lblcountdowmover.gameObject.SetActive(true);
        lblremainingtime.gameObject.SetActive(false);
        SetUIMyRank(myrank, recv_award);
    }

    void SetUIMyRank(int myrank, int recv_award)
    {
        Bottombox.SetActive(true);
        // Only ranks 1 to 100 can hold an award: recv_award 0 shows the gray background, 1 the
        // claim button and 2 the already-claimed button. Any other recv_award value leaves the
        // three objects as they were. Rank 0 or above 100 shows the gray background.
        if (myrank <= 100 && myrank != 0)
        {
            if (recv_award == 0)
            {
                receiveawardbtn.SetActive(false);
                AlreadyReceiveawardbtn.SetActive(false);
                receiveawardGrayBackground.SetActive(true);
            }
            else if (recv_award == 1)
            {
                receiveawardbtn.SetActive(true);
                AlreadyReceiveawardbtn.SetActive(false);
                receiveawardGrayBackground.SetActive(false);
            }
            else if (recv_award == 2)
            {
                receiveawardbtn.SetActive(false);
                AlreadyReceiveawardbtn.SetActive(true);
                receiveawardGrayBackground.SetActive(false);
            }
        }
        else
        {
            AlreadyReceiveawardbtn.SetActive(false);
            receiveawardbtn.SetActive(false);
            receiveawardGrayBackground.SetActive(true);
        }
        lblMyRank.text = string.Format("{0}", myrank);
    }

    /// <summary>
    /// Sets the gray background and the claim button to the same state, so both appear or hide
    /// together.
    /// </summary>
    public void SetReceiveawardGrayBackground(bool active)
    {
        receiveawardGrayBackground.SetActive(active);
        receiveawardbtn.SetActive(active);
    }

    /// <summary>
    /// History state: hides the bottom bar and selects state 2, which also hides the current-season
    /// root.
    /// </summary>
    public void SetUIHistorymark(int score)
    {
        Bottombox.SetActive(false);
        SetSwitchover(2);
    }

    void Onshowremainingtime()
    {
        //时间小于1不显示
        if (m_remainingtime <= 0)
        {
            return;
        }
        string cStr = GetTimeFormatOut(m_remainingtime);
        if (lblremainingtime != null)
        {
            lblremainingtime.text = string.Format("{0}", cStr);
        }
    }

    private string GetTimeFormatOut(int day)
    {
        string retStr = string.Empty;
        // More than one day left shows the day count, e.g. 3 gives 3天. With one day or less the
        // clock is used instead: at 14:xx it shows 24 - 14 = 10 hours, and from 23:00 it shows the
        // minutes left in the hour, e.g. 23:45 gives 15 minutes.
        if (day > 1)
        {
            retStr = string.Format("{0}天", day);
        }
        else
        {
            System.DateTime now = System.DateTime.Now;
            int hourTmp = now.Hour;
            if (hourTmp < 23)
            {
                int tmpH = (24 - hourTmp);
                retStr = string.Format("{0}小时", tmpH);
            }
            else
            {
                int tmpM = 60 - now.Minute;
                retStr = string.Format("{0}分钟", tmpM);
            }

        }

        return retStr;
    }

    /// <summary>
    /// Splits seconds into days, hours, minutes and seconds. With nonzero hours it shows the days
    /// (if any) and the hours, padding hours below 10; otherwise it shows the minutes and padded
    /// seconds and drops zero parts. 90061 gives 1天01小时, 125 gives 2分钟05秒, and an exact 86400
    /// yields an empty string.
    /// </summary>
    string GetTimeFormat(int time)
    {
        int Day = 24 * 60 * 60;
        int Hour = 60 * 60;
        int Minute = 60;
        int day = time / Day;
        int dh = time % Day;

        int hour = dh / Hour;
        int hm = time % Hour;

        int minute = hm / Minute;
        int s = time % Minute;

        string value = string.Empty;

        if (hour > 0)
        {
            if (day > 0)
            {
                value = value + string.Format("{0}天", day);
            }
            if (hour >= 10)
            {
                value = value + string.Format("{0}小时", hour);
            }
            else if (hour > 0 && hour < 10)
            {
                value = value + string.Format("0{0}小时", hour);
            }
        }
        else
        {
            if (minute > 0)
            {
                value = value + string.Format("{0}分钟", minute);
            }
            if (s >= 10)
            {
                value = value + string.Format("{0}秒", s);
            }
            else if (s > 0 && s < 10)
            {
                value = value + string.Format("0{0}秒", s);
            }
        }

        return value;
    }

    void ShowCurrseason(rankdata[] datas)
    {
        // Null or empty data shows the no-rank tip; otherwise the tip is hidden if it is active.
        if(datas== null || datas.Length == 0)
        {
            NoRankTipRoot.SetActive(true);
        }
        else if (NoRankTipRoot.activeInHierarchy)
        {
            NoRankTipRoot.SetActive(false);
        }

        List<object> list = new List<object>();
        // Null data clears the list and returns without resetting the scroll position; an empty
        // array still reaches ResetPosition.
        if (datas == null)
        {
            AdvenceList.setData(list);
            return;
        }
        // Rows are copied one by one into a List<object>, the type setData receives.
        for (int i = 0; i < datas.Length; i++)
        {
            list.Add(datas[i]);
        }
        AdvenceList.setData(list);
        scrollView.ResetPosition();
    }


    /// <summary>
    /// States 0 and 1 show the current-season root and 2 hides it; any other value leaves it as it
    /// was but still reaches SetBtnClickState.
    /// </summary>
    void SetSwitchover(short index)
    {
        if (index == 1)
        {
            Currseason.SetActive(true);
        }
        else if (index == 0)
        {
            Currseason.SetActive(true);
        }
        else if (index == 2)
        {
            Currseason.SetActive(false);
        }
        SetBtnClickState(index);
    }
    void SetBtnClickState(int indexp)
    {

        // Unhighlights the previous tab before highlighting the new one, so when both are the same
        // it ends highlighted. Example from 1 to 0: Presses[1] off, Normals[1] on, Presses[0] on,
        // Normals[0] off.
        GameObject preG = BackgroundPresses[targetIndex];
        GameObject preH = BackgroundNormals[targetIndex];

        preG.SetActive(false);
        preH.SetActive(true);

        GameObject cG = BackgroundPresses[indexp];
        GameObject cH = BackgroundNormals[indexp];

        cG.SetActive(true);
        cH.SetActive(false);
        targetIndex = indexp;
    }

    protected override void BeforeOnDestroy()
    {
        // Notifies RanklistCtrl as this view is destroyed.
        UISingleton<RanklistCtrl>.Instance.OnDestoryRank();
    }



}
