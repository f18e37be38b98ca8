/*
 * Window for achievements and tasks, organised as two tabs. OnStart wires the two tab buttons
 * through UIEventListener and selects the achievement tab by calling its click handler with null.
 * A tab click shows that tab's list and scroll root and hides the other tab's. It also enlarges
 * its button to 1.1 scale, swaps the selection sprites and plays the click sound. The first
 * task-tab click in the view's life asks the server for a task update; later clicks don't.
 * AchievementCtrl receives a per-frame effect update from Update and is destroyed when the window
 * is torn down.
 */
using UnityEngine;

public class UIAchievementView : UIWindowViewBase
{
    [SerializeField]
    public UIGrid _gridAchie;
    [SerializeField]
    public UIGrid _gridTask;

    [SerializeField]
    public UIButton _btnAchie;
    [SerializeField]
    public UIButton _btnTask;

    [SerializeField]
    public GameObject _objTaskLst;
    [SerializeField]
    public GameObject _objAchieLst;

    /// <summary>
    /// 成就滚动父节点
    /// </summary>
    [SerializeField]
    public GameObject _objdragview_achie;
    /// <summary>
    /// 任务滚动父节点
    /// </summary>
    [SerializeField]
    public GameObject _objdragview_task;

    [SerializeField]
    public UISprite _spSelectAchie;
    [SerializeField]
    public UISprite _spSelectTask;

    [SerializeField]
    public UISprite _spSelectAchieBG;
    [SerializeField]
    public UISprite _spSeleckTaskBG;
    [SerializeField]
    public GameObject _objAchieRedDot;
    [SerializeField]
    public GameObject _objTaskRedDot;
    /// <summary>
    /// Once set to true this flag is never reset here, so Send_UpdateTask fires at most once per
    /// view instance.
    /// </summary>
    public bool _bFirtClickTaskBtn = false;

    

    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);
    }

    protected override void OnStart()
    {
        base.OnStart();
        UIEventListener.Get(_btnAchie.gameObject).onClick = OnClicktAchieBtn;
        UIEventListener.Get(_btnTask.gameObject).onClick = OnClickTaskBtn;
        SetAchieAndTaskBtnClickSize(true);
        InitSelectState();
    }
    /// <summary>
    /// 设置成就任务按钮点击状态的大小
    /// </summary>
    /// <param name="bAchie"></param>
    private void SetAchieAndTaskBtnClickSize(bool bAchie)
    {
        if(bAchie)
        {
            if (null != _btnAchie)
            {
                _btnAchie.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                _btnTask.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        else
        {
            if (null != _btnTask)
            {
                _btnTask.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                _btnAchie.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    private void OnClicktAchieBtn(GameObject go)
    {
        SetTaskGridVisble(false);
        SetAchieGeidViseble(true);
        SetAchieAndTaskBtnClickSize(true);
        // Only the two select sprites are checked. When both exist, the selected tab's sprite
        // shows, and the other tab shows its background sprite instead.
        if (_spSelectAchie != null && _spSelectTask != null)
        {
            _spSelectAchie.gameObject.SetActive(true);
            _spSelectTask.gameObject.SetActive(false);

            _spSelectAchieBG.gameObject.SetActive(false);
            _spSeleckTaskBG.gameObject.SetActive(true);
        }
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
    }

    private void OnClickTaskBtn(GameObject go)
    {
        
        SetTaskGridVisble(true);
        SetAchieGeidViseble(false);
        // The task request is made before the button size and sprites change, and only on the
        // first task-tab click.
        if(!_bFirtClickTaskBtn)
        {
            ZalviTix.NetRequest.Send_UpdateTask();
            _bFirtClickTaskBtn = true;
        }
        SetAchieAndTaskBtnClickSize(false);
        if (_spSelectAchie != null && _spSelectTask != null)
        {
            _spSelectAchie.gameObject.SetActive(false);
            _spSelectTask.gameObject.SetActive(true);

            _spSelectAchieBG.gameObject.SetActive(true);
            _spSeleckTaskBG.gameObject.SetActive(false);
        }
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1f);
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        UISingleton<AchievementCtrl>.Instance.Destroy();
    }
    /// <summary>
    /// 控制任务滚动框
    /// </summary>
    /// <param name="b"></param>
    public void SetTaskGridVisble(bool b)
    {
        // If the list object is missing, the scroll root is skipped as well. The list is handled
        // first, so a missing scroll root still leaves the list toggled.
        if(null == _objTaskLst)
        {
            return;
        }
        _objTaskLst.SetActive(b);

        if(null == _objdragview_task)
        {
            return;
        }
        _objdragview_task.SetActive(b);
    }
    /// <summary>
    /// 控制成就滚动框
    /// </summary>
    /// <param name="b"></param>
    public void SetAchieGeidViseble(bool b)
    {
        if(null == _objAchieLst)
        {
            return;
        }
        _objAchieLst.SetActive(b);

        if(null == _objdragview_achie)
        {
            return;
        }
        _objdragview_achie.SetActive(b);
    }

    public void InitSelectState()
    {
        // Passing null works because the click handler never reads its argument. As a side effect,
        // opening the window also plays the click sound.
        OnClicktAchieBtn(null);
    }

    public void SetAchieRedDot(bool b)
    {
        if(null == _objAchieRedDot)
        {
            return;
        }
        _objAchieRedDot.SetActive(b);
    }

    public void SetTaskRedDot(bool b)
    {
        if (null == _objTaskRedDot)
        {
            return;
        }
        _objTaskRedDot.SetActive(b);
    }
    /// <summary>
    /// 每帧刷新
    /// </summary>
    private void Update()
    {
        // Runs every frame while the component is enabled and hands effect updates to
        // AchievementCtrl.
        UISingleton<AchievementCtrl>.Instance.DealEffectUpdate();
    }

    protected override void OnOpen()
    {

    }

}
