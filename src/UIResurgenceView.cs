/*
 * Revive window shown after a death. init shows either the killer's name or an accident line for
 * the dead player, plus the score and kill count from BattleCtrl. BResurgence swaps the revive
 * button with its placeholder, and Setlb_resurgence shows the countdown. The window's per-frame
 * update drives ResurgenceCtrl.OnUpdate, and its button clicks become dispatcher events that
 * ResurgenceCtrl listens for. Opening it hides BattleCtrl's operation root, and destroying it
 * shows the root again.
 */
using UnityEngine;
using System;

public class UIResurgenceView : UIWindowViewBase
{
    //发送原地复活消息的按钮
    [SerializeField]
    private GameObject Btn_resurgence;
    //不能复活的时候显示的物体
    [SerializeField]
    private GameObject Btn_resurgenceno;
    //原地复活倒计时 
    [SerializeField]
    private UILabel lb_resurgence;
    //退出按钮
    [SerializeField]
    private GameObject Btn_exit;

    //玩家名称
    [SerializeField]
    private UILabel lb_name;
    //玩家是意外死亡
    [SerializeField]
    private UILabel lb_accident;

    /// <summary>
    /// Filled by RefreshScore with BattleInfo's score and kill count.
    /// </summary>
    [SerializeField]
    private UILabel lb_score;
    [SerializeField]
    private UILabel lb_car;
    /// <summary>
    /// Btn_resurgenceno has no branch here, so clicks on the placeholder dispatch nothing.
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        if (Btn_exit != null && go.name.Equals(Btn_exit.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIResurgenceView_Btn_exit");
        }
        else if (Btn_resurgence != null && go.name.Equals(Btn_resurgence.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIResurgenceView_Btn_resurgence");
        }
    }

    //复活倒计时
    public void Setlb_resurgence(string str)
    {
        lb_resurgence.text = str;
    }

    //复活按钮
    public void BResurgence(bool boo)
    {
        // Exactly one of the pair is active: true shows the real button and false shows
        // Btn_resurgenceno.
        if (boo)
        {
            Btn_resurgence.SetActive(true);
            Btn_resurgenceno.SetActive(false);
        }
        else
        {
            Btn_resurgence.SetActive(false);
            Btn_resurgenceno.SetActive(true);
        }
    }
    protected override void OnOpen()
    {
        UISingleton<BattleCtrl>.Instance.SetOperationRoot(false);
        
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // ResurgenceCtrl.OnUpdate is called from here once per view update, after the base update.
        UISingleton<ResurgenceCtrl>.Instance.OnUpdate();
    }

    //刷新数据
    public void RefreshScore()
    {
        // Reads BattleInfo without a null check; init checks it first, but other callers must make
        // sure it is set.
        lb_score.text = UISingleton<BattleCtrl>.Instance.BattleInfo.score.ToString();
        lb_car.text = UISingleton<BattleCtrl>.Instance.BattleInfo.killcount.ToString();
    }

    public void init(int attacker,int userid)
    {
        if (UISingleton<BattleCtrl>.Instance.BattleInfo != null)
        {
            RefreshScore();
        }

        // With an attacker of 0, the accident label names the dead player (userid) and the name
        // label is hidden; otherwise the attacker's username is shown. GetCar must find a car for
        // whichever id is used.
        if (attacker == 0)
        {
            lb_accident.gameObject.SetActive(true);
            lb_name.gameObject.SetActive(false);
            lb_accident.text = CoreGame.Instance.GameLogicInstance.GetCar(userid).CarData.username + "意外死亡了";
        }
        else
        {
            lb_accident.gameObject.SetActive(false);
            lb_name.gameObject.SetActive(true);
            lb_name.text = CoreGame.Instance.GameLogicInstance.GetCar(attacker).CarData.username;
        }
    }


    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        UISingleton<BattleCtrl>.Instance.SetOperationRoot(true);
    }
}
