/*
 * Drives the entertainment-mode lobby window: it turns button clicks into UI events, shows a
 * friends list with an online count, and lays out team slots as two rows of head portraits. Room
 * data enters through SetBaseBox_02UI. That method records the host id and picks the slot count
 * from the mode. It then passes the room members through GetReSort into UpdateHeadPortraitItem,
 * which fills each portrait with SetHeadPortraitUI. Clicking an empty portrait sends a request to
 * move to that slot. Each frame, and when the window is destroyed, the window hands control to the
 * EntertainmentModeCtrl singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalviTix;
using GARVILIO.Data;
using DG.Tweening;
using GARVILIO.Configs;
using System;
using GARVILIO.BehaviourBase;

/// <summary>
/// 娱乐模式
/// </summary>
public class UIEntertainmentModeView : UIWindowViewBase
{
    #region Serializable Fields

    [SerializeField]
    private GameObject BaseBox_01;

    [SerializeField]
    private GameObject BaseBox_02;

    [SerializeField]
    private GameObject mode1v1Btn;

    [SerializeField]
    private GameObject mode2v2Btn;

    [SerializeField]
    private GameObject mode3v3Btn;

    [SerializeField]
    public GameObject switchoverBtn;

    [SerializeField]
    public GameObject beganBtn;

    [SerializeField]
    private UILabel ModeType;

    [SerializeField]
    private UILabel lblOnlineNumber;

    [SerializeField]
    private UILabel lblDescMap;

    [SerializeField]
    private GameObject HeadPortraitItem;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private AdvenceListContent AdvenceList;

    #endregion Serializable Fields

    #region Private/Protected Fields

    public GameObject RightBox;
    public ParticleSystem _ParticleSystem;
    /// <summary>
    /// Portraits for the first half of the slots. There must be at least half as many entries as
    /// the largest slot count, and BottomHead must hold at least as many entries as this list.
    /// </summary>
    public List<GameObject> UpHead; //头像池
    public List<GameObject> BottomHead; //头像池

    /// <summary>
    /// Set at the start of SetBaseBox_02UI, before any portrait is drawn, so the host badge always
    /// matches the room message being shown.
    /// </summary>
    private int hostuserid; //房主id

    private string _modeTypeStr01 = "1v1组队";
    private string _modeTypeStr02 = "2v2组队";
    private string _modeTypeStr03 = "3v3组队";

    #endregion Private/Protected Fields



    #region Public Methods

    protected override void OnStart()
    {
        base.OnStart();
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIEntertainmentModeView, this);
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Forwards every frame to the controller singleton, which does the per-frame work for this
        // window.
        UISingleton<EntertainmentModeCtrl>.Instance.OnUpdate();
    }

    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);

        // Buttons are matched by GameObject name, ignoring case, so each button needs a distinct
        // name; an unassigned button field is skipped by the null check.
        if (mode1v1Btn != null && go.name.Equals(mode1v1Btn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIEntertainmentModeView_mode1v1Btn);
        }

        else if (mode2v2Btn != null && go.name.Equals(mode2v2Btn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIEntertainmentModeView_mode2v2Btn);
        }

        else if (mode3v3Btn != null && go.name.Equals(mode3v3Btn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIEntertainmentModeView_mode3v3Btn);
        }

        else if (switchoverBtn != null && go.name.Equals(switchoverBtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIEntertainmentModeView_switchoverBtn);
        }

        else if (beganBtn != null && go.name.Equals(beganBtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIEntertainmentModeView_beganBtn);
        }
    }
    #region Add methods hereafter.
    public void SetBaseBox_01(bool active)
    {
        BaseBox_01.SetActive(active);
    }

    public void SetBaseBox_02(bool active)
    {
        BaseBox_02.SetActive(active);
    }
    /// <summary>
    /// Shows or hides the switch button, the start button and the map label together as one group.
    /// </summary>
    public void SetNotHostuser(bool active)
    {
        switchoverBtn.SetActive(active);
        beganBtn.SetActive(active);
        lblDescMap.gameObject.SetActive(active);
    }

    public void SetlblDescMap(string name)
    {
        // Formatting with "{0}" turns a null name into empty label text instead of throwing.
        lblDescMap.text = string.Format("{0}", name);
    }
    /// <summary>
    /// 好友更新
    /// </summary>
    /// <param name="msg"></param>
	public void UpdateFriends(s2c_syn_friends msg)
    {
        // With no friends the count reads "0/0", and the list and scroll view keep whatever they
        // showed before.
        if (msg.infoss == null || msg.infoss.Length == 0)
        {
            lblOnlineNumber.text = "0/0";
            return;
        }

        int totalmem = 0;
        List<object> _ResListDatas = new List<object>();

        stFrindInfo[] infos = msg.infoss;
        for (int i = 0; i < infos.Length; ++i)
        {
            _ResListDatas.Add(infos[i]);

            // Any non-zero onlineState counts as online; for example, five friends with two
            // non-zero states show "2/5".
            if (infos[i].onlineState != 0)
            {
                totalmem++;
            }
        }

        lblOnlineNumber.text = string.Format("{0}/{1}", totalmem, infos.Length);

        //刷新数据
        AdvenceList.setData(_ResListDatas);
        // After new data the scroll view is reset, and its clip offset and position are forced to
        // fixed values, so the list starts from the same place on every refresh.
        scrollView.ResetPosition();
        scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -142);
        scrollView.transform.localPosition = new Vector3(59, 65.4f, 0);
    }
    /// <summary>
    /// 更新单双排队伍信息
    /// </summary>
    /// <param name="msg"></param>
    public void SetBaseBox_02UI(s2c_roominfo msg)
    {
        hostuserid = msg.hostuserid;

        // The mode number picks both the title and the slot total (1 gives 2 slots, 2 gives 4, 3
        // gives 6). Any other mode leaves the title and portraits unchanged but still updates
        // hostuserid.
        switch (msg.mode)
        {
            case 1:  //1V1单排
                ModeType.text = _modeTypeStr01;
                Set1V1UIGrid(msg.infos);
                break;
            case 2:  //2v2双排
                ModeType.text = _modeTypeStr02;
                Set2V2UIGrid(msg.infos);
                break;
            case 3:  //3v3双排
                ModeType.text = _modeTypeStr03;
                Set3V3UIGrid(msg.infos);
                break;
        }
    }

    private void Set1V1UIGrid(RoomInfo[] infos)
    {
        RoomInfo[] reinfos = GetReSort(2, infos);

        UpdateHeadPortraitItem(reinfos);
    }

    private void Set2V2UIGrid(RoomInfo[] infos)
    {
        RoomInfo[] reinfos = GetReSort(4, infos);

        UpdateHeadPortraitItem(reinfos);
    }

    private void Set3V3UIGrid(RoomInfo[] infos)
    {
        RoomInfo[] reinfos = GetReSort(6, infos);

        UpdateHeadPortraitItem(reinfos);
    }

    /// <summary>
    /// 更新队伍所有成员的头像数据
    /// </summary>
    private void UpdateHeadPortraitItem(RoomInfo[] roomInfos)
    {
        // The slot array is split in half: the first half fills the top row and the second half
        // fills the bottom row. For example, 4 slots give index 2, so slots 0 and 1 go up, slots 2
        // and 3 go down, and positions from 2 onward show the empty "none" state.
        int index = roomInfos.Length / 2;
        GameObject obj = null;

        for (int i = 0; i < index; i++)
        {
            SetHeadPortraitUI(UpHead[i].transform, roomInfos[i]);
        }

        for (int i = 0; i < index; i++)
        {
            SetHeadPortraitUI(BottomHead[i].transform, roomInfos[i + index]);
        }

        // Positions beyond the current mode's team size switch to the "none" look. This loop
        // indexes BottomHead with the same i, so BottomHead must be at least as long as UpHead.
        for (int i = index; i < UpHead.Count; ++i)
        {
            SetHeadPortraitUI(UpHead[i].transform, null, true);
            SetHeadPortraitUI(BottomHead[i].transform, null, true);
        }
    }
    /// <summary>
    /// 根据teamslot重新排序数据
    /// </summary>
    /// <param name="index">要排序的集合总长度</param>
    /// <param name="infos">被排序的集合</param>
    /// <returns></returns>
    private RoomInfo[] GetReSort(int index, RoomInfo[] infos)
    {
        // Builds an array of exactly index entries ordered by teamslot. For each slot it takes the
        // first member whose teamslot matches; a slot with no match gets a placeholder with userid
        // -1 and an empty name. Members whose teamslot falls outside 0..index-1 are dropped, and
        // infos must not be null. For example, index 4 with members in slots 2 and 0 gives
        // [member0, empty1, member2, empty3].
        RoomInfo[] _RoomInfos = infos;
        RoomInfo[] data = new RoomInfo[index];
        bool bResult = false;

        for (int i = 0; i < index; i++)
        {
            RoomInfo _RoomInfo = new RoomInfo();
            RoomInfo getRoomInfo = null;

            _RoomInfo.teamslot = i;
            _RoomInfo.userid = -1;
            _RoomInfo.name = string.Empty;
            bResult = false;

            for (int j = 0; j < _RoomInfos.Length; j++)
            {
                if (_RoomInfos[j].teamslot == i)
                {
                    bResult = true;
                    getRoomInfo = _RoomInfos[j];
                    break;
                }
            }

            if (bResult)
            {
                data[i] = getRoomInfo;
            }
            else
            {
                data[i] = _RoomInfo;
            }
        }
        return data;
    }

    /// <summary>
    /// 设置头像item的ui效果
    /// </summary>
    /// <param name="headPortraitItem"></param>
    /// <param name="info"></param>
    private void SetHeadPortraitUI(Transform headPortraitItem, RoomInfo info, bool bNone = false)
    {
        // bNone marks a position outside the current team size; info is not read in that case and
        // may be null.
        if (bNone)
        {
            headPortraitItem.Find("none").gameObject.SetActive(true);
            headPortraitItem.Find("nonone").gameObject.SetActive(false);
            return;
        }
        else
        {
            headPortraitItem.Find("none").gameObject.SetActive(false);
            headPortraitItem.Find("nonone").gameObject.SetActive(true);
        }

        if (!headPortraitItem.gameObject.activeInHierarchy)
        {
            headPortraitItem.gameObject.SetActive(true);
        }

        UISprite headicon_Sp = headPortraitItem.Find("nonone").Find("HeadPortrait").GetComponent<UISprite>();
        UILabel headname_Lbl = headPortraitItem.Find("nonone").Find("lblPlayerName").GetComponent<UILabel>();
        GameObject FangZhu = headPortraitItem.Find("nonone").Find("householder").gameObject;
        GameObject emptytip = headPortraitItem.Find("nonone").Find("sp_clickhead").gameObject;

        //判断是否房主
        if (hostuserid == info.userid && info.userid != -1)
        {
            FangZhu.SetActive(true);
        }
        else
        {
            FangZhu.SetActive(false);
        }


        if (info.userid != -1)
        {
            //非空队位ui效果
            headname_Lbl.text = string.Format("{0}", info.name);
            headname_Lbl.gameObject.SetActive(true);
            emptytip.gameObject.SetActive(false);

            // If the head id has no table entry, the sprite keeps its previous name.
            HeadIconData icondate = SingletonTable<HeadIconManager>.Instance.GetItem(info.headid);
            if (icondate != null)
            {
                headicon_Sp.spriteName = icondate.resource_name_middle;
            }
        }
        else
        {
            headname_Lbl.gameObject.SetActive(false);
            emptytip.gameObject.SetActive(true);

            //设置默认头像
            headicon_Sp.spriteName = "touxiang_17";
        }

        // Assigning onClick replaces any earlier handler, so redrawing the same portrait does not
        // stack listeners. Because info is captured, only a slot that was empty when drawn sends a
        // move request.
        UIEventListener.Get(headPortraitItem.gameObject).onClick = (GameObject obj) =>
        {
            if (info.userid == -1)
            {
                OnChangePos(info.teamslot);
            }
        };
    }


    /// <summary>
    /// 相互交换槽位
    /// </summary>
    private void OnChangePos(int slot)
    {
        // Only sends the slot number as a request; this view is not changed here.
        NetRequest.Send_ChangePos(slot);
    }
    #endregion Add methods hereafter.

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        // Clears the controller state when the window goes away.
        UISingleton<EntertainmentModeCtrl>.Instance.ResetEmpty();
    }

    protected override void OnOpen()
    {
        
    }
    #endregion Public Methods

    #region Private/Protected Methods



    #endregion Private/Protected Methods
}
