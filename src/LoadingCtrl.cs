/*
 * Drives the loading screen's progress bar and decides when to close it. Progress is either
 * simulated, one step of 100 per Update while bRealLoad is false, or reported through
 * OnUpdateSchedule. Reaching 100 percent starts a close timer once. Update then closes the view
 * when the timer runs out, or, in the battle scene after guidance has stopped, as soon as game
 * logic reports ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadingCtrl : UISingleton<LoadingCtrl>, ISystemCtrl
{
    private UILoadingView m_UILoadingView;

    public LoadingCtrl()
    {

    }

    private int curfilenum;
    private int filetilenum = 100;
    private bool bRealLoad;

    private int index;

    public void SetbRealLoad(bool realLoad = false)
    {
        bRealLoad = realLoad;
    }


    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        curfilenum = 0;
        bClose = false;
        m_UILoadingView = obj.GetComponent<UILoadingView>();
    }

    private bool bClose;
    private float _closetime;

    public void Update()
    {
        if (bClose)
        {
            if (SceneMgr.Instance.CurrentSceneType == SceneType.BattleScene && UIGuidanceMgr.StopGuidance)
            {
                if (CoreGame.Instance.GameLogicInstance.bReady)
                {
                    OnCloseUI();
                    bClose = false;
                }
            }
            else
            {
                if (Time.time > _closetime)
                {
                    OnCloseUI();
                    bClose = false;
                    return;
                }
            }
           
           
        }

        if (bRealLoad == false)
        {
            curfilenum++;
            SetSliderValue(curfilenum, filetilenum);
        }

    }

    public void OnUpdateSchedule(int _curfilenum , int _filetilnum )
    {
        SetSliderValue(_curfilenum, _filetilnum);
    }

    void SetSliderValue(int _curfilenum , int _filetilnum)
    {
        // Integer percent, truncated: 37 of 50 files gives 74.
        index = (int)((float)_curfilenum / (float)_filetilnum * 100);
        m_UILoadingView.SetSlider(index);
        if (index >= 100)
        {
            index = 100;
            // The timer starts only the first time 100 is reached, so later updates at 100 do not
            // push the close time back.
            if (!bClose)
            {
                //开始计时
                _closetime = Time.time + m_UILoadingView.closeViewTime;
            }
            bClose = true;
        }
    }

    void OnCloseUI()
    {
        m_UILoadingView.Close();
        // A special exit only clears its flag and returns to simulated progress; otherwise the
        // current UI scene is refreshed and the UI system view loaded.
        if (CoreGame.Instance._bSpecialExit)
        {
            CoreGame.Instance._bSpecialExit = false;
            bRealLoad = false;
        }
        else
        {
            UISingleton<UIViewUtil>.Instance.CurrentUIScene.SetUI();
            SceneMgr.Instance.LoadUISystemView();
        }
}



    public override void Dispose()
    {
        base.Dispose();
    }
}
