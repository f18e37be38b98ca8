/*
 * Paged guide window with three pages. The turn buttons move an index between 0 and 2, and that
 * index sets target x positions for the page strip and for a position marker. OnUpdate eases both
 * objects toward their targets every frame with SmoothDamp. SetUI picks the single or team texture
 * set, and OnCheck toggles a checkbox and reports its state to the LevelGuideCtrl singleton.
 * Button clicks are only dispatched as UI events here.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UILevelGuideView : UIWindowViewBase {

    #region Serializable Fields

    [SerializeField]
    private GameObject closebtn;

    [SerializeField]
    private GameObject turningLeftbtn;

    [SerializeField]
    private GameObject turningRightbtn;

    [SerializeField]
    private GameObject tagetpage;

    [SerializeField]
    private GameObject pageturning;

    [SerializeField]
    private GameObject confirmbtn;

    [SerializeField]
    private GameObject checkbtn;

    [SerializeField]
    private GameObject checkedobj;

    [SerializeField]
    private Texture[] guideTexturesSingle;

    [SerializeField]
    private Texture[] guideTexturesTeam;

    [SerializeField]
    private UITexture[] targettextures;

    #endregion Serializable Fields

    /// <summary>
    /// Current page, kept in 0..2 by OnClickLeft and OnClickRight so that it always indexes the two
    /// position arrays.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Marker x for each page, 40 units apart.
    /// </summary>
    private float[] pointpos_x = new float[] { -40, 0, 40 };
    private Vector3 targetpoint = new Vector3(0, -240, 0);

    /// <summary>
    /// Strip x for each page; each step to the right moves the strip 1136 units to the left.
    /// </summary>
    private float[] pagepos_x = new float[] { 0, -1136, -2272 };
    private Vector3 targetpage = new Vector3(0, 42, 0);

    private Vector3 velpage = Vector3.zero;
    private Vector3 velcheck = Vector3.zero;

    /// <summary>
    /// Earliest Time.time at which the next turn in that direction is accepted; left and right have
    /// separate cooldowns.
    /// </summary>
    private float _lefttime;
    private float _righttime;

    protected override void OnOpen()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Starts on page 0, so the first frames ease toward the first page.
        targetpoint.x = pointpos_x[0];
        targetpage.x = pagepos_x[0];
        UISystemGuidanceMgr.Instance.SetTranslucenceshade();
    }

    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);

        // Each match returns at once, so one click dispatches at most one event; names are
        // compared ignoring case.
        if (turningLeftbtn != null && go.name.Equals(turningLeftbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UILevelGuideView_turningLeftbtn);
            return;
        }

        if (turningRightbtn != null && go.name.Equals(turningRightbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UILevelGuideView_turningRightbtn);
            return;
        }

        if (confirmbtn != null && go.name.Equals(confirmbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UILevelGuideView_confirmbtn);
            return;
        }

        if (checkbtn != null && go.name.Equals(checkbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UILevelGuideView_checkbtn);
            return;
        }

        if (closebtn != null && go.name.Equals(closebtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UILevelGuideView_closebtn);
            return;
        }
    }

    #region Add methods hereafter.
    public void SetUI(bool teammodel)
    {
        if(teammodel)
        {
            for(int i = 0; i < guideTexturesTeam.Length; i++)
            {
                // Textures are copied into the targets by index, up to the shorter of the two
                // arrays; targets beyond the set keep their current texture.
                if(i < targettextures.Length)
                {
                    targettextures[i].mainTexture = guideTexturesTeam[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < guideTexturesSingle.Length; i++)
            {
                if (i < targettextures.Length)
                {
                    targettextures[i].mainTexture = guideTexturesSingle[i];
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The smoothing time is four frame lengths, about 0.067 s at 60 fps, so the slide duration
        // follows the frame rate.
        pageturning.transform.localPosition = Vector3.SmoothDamp(pageturning.transform.localPosition, targetpage, ref velpage, Time.deltaTime * 4);

        tagetpage.transform.localPosition = Vector3.SmoothDamp(tagetpage.transform.localPosition, targetpoint, ref velcheck, Time.deltaTime * 4);
    }

    /// <summary>
    /// 游戏模式介绍页面操作
    /// </summary>
    public void OnClickLeft()
    {
        // Clicks within 0.4 s of the last accepted left turn are ignored.
        if (Time.time < _lefttime)
        {
            return;
        }
        _lefttime = Time.time + 0.4f;

        index--;

        // The index is clamped after the decrement, so turning left on page 0 stays on page 0 but
        // still uses up the 0.4 s cooldown.
        if (index <= 0) { index = 0; }

        targetpoint.x = pointpos_x[index];
        targetpage.x = pagepos_x[index];
    }

    public void OnClickRight()
    {
        if (Time.time < _righttime)
        {
            return;
        }

        _righttime = Time.time + 0.4f;
     

        index++;

        // Clamped to the last page, so extra right turns stay on page 2 while still starting the
        // cooldown.
        if (index >= 2) { index = 2; }

        targetpoint.x = pointpos_x[index];
        targetpage.x = pagepos_x[index];
    }

    public void OnCheck()
    {
        // The state is read from activeInHierarchy, so a hidden parent makes the box read as
        // unchecked. The new state is then sent to the controller.
        if (checkedobj.activeInHierarchy)
        {
            checkedobj.SetActive(false);
            UISingleton<LevelGuideCtrl>.Instance.SetCheck(false);
        }
        else
        {
            checkedobj.SetActive(true);
            UISingleton<LevelGuideCtrl>.Instance.SetCheck(true);
        }
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        // Lets the controller clean up its own state after the base teardown.
        UISingleton<LevelGuideCtrl>.Instance.BeforeOnDestroy();
    }
    #endregion Add methods hereafter.


}
