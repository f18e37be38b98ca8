/*
 * Shows the end-of-battle result in one of three layouts: a battle reward panel, a lucky-mode
 * reward panel or a team rank panel. Button clicks are matched by GameObject name and forwarded as
 * dispatcher events. For battle, SetLevel works out the experience before the reward and arms a
 * bar animation that OnUpdate advances each frame until the bar reaches the current experience.
 */
using Core.State;
using ZalviTix;
using System;
using UnityEngine;

public class UIBattleRewardView : UIWindowViewBase
{
    [SerializeField]
    private GameObject Reward;
    [SerializeField]
    private GameObject TeamRank;
    [SerializeField]
    private GameObject Btn_confirm;
    [SerializeField]
    private UILabel lb_rank;
    [SerializeField]
    private UILabel lb_BtnName;
    [SerializeField]
    private GameObject battle;
    [SerializeField]
    private GameObject lucky;
    [SerializeField]
    public GameObject Btn_luckexit;
    [SerializeField]
    public GameObject Btn_exit;
    public GameObject SP_AwardItem;

    [SerializeField]
    private UILabel lb_lv;
    [SerializeField]
    private UILabel lb_value;
    [SerializeField]
    private UISlider lv_slider;
    [SerializeField]
    private UILabel lb_lvadd;

    public UIGrid grid;

    [SerializeField]
    private GameObject luckyfinish;
    [SerializeField]
    private GameObject one;
    [SerializeField]
    private GameObject two;
    [SerializeField]
    private GameObject levelUp;


    private float slider_max;//最大经验
    private float slider_cur;//最后经验
    private float slider_start;//原来经验

    private bool bplay;

    protected override void OnGetBtnClick(GameObject go)
    {
        // Names are compared ignoring case, and the else-if chain lets only the first matching
        // button dispatch.
        if (Btn_exit != null && go.name.Equals(Btn_exit.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIBattleRewardView_Btn_exit");
        }
        else if (Btn_confirm != null && go.name.Equals(Btn_confirm.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIBattleRewardView_Btn_confirm");
        }
        else if (Btn_luckexit != null && go.name.Equals(Btn_luckexit.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIBattleRewardView_Btn_luckexit");
        }
    }
    protected override void OnOpen()
    {
        //引导
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIBattleRewardView, this);
    }

    public void Setlb_BtnName(string str)
    {
        this.lb_BtnName.text = str;
    }

    public void Setluckyfinish(bool boo)
    {
        luckyfinish.SetActive(boo);
        Btn_luckexit.SetActive(boo);
        Btn_exit.SetActive(boo);
    }

    public void initTeam(int rank)
    {
        Reward.SetActive(false);
        TeamRank.SetActive(true);
        // Rank 1 shows the one panel; any other rank, including 0 or a negative value, shows the
        // two panel.
        if (rank == 1)
        {
            one.SetActive(true);
            two.SetActive(false);
        }
        else
        {
            one.SetActive(false);
            two.SetActive(true);
        }
        lb_rank.text = rank.ToString();
    }

    public void InitLuckyView()
    {
        Reward.SetActive(true);
        battle.SetActive(false);
        lucky.SetActive(true);
        TeamRank.SetActive(false);
    }

    public void initView(ZalviTix.s2c_battlereward _cBattlereward)
    {
        Reward.SetActive(true);
        battle.SetActive(true);
        lucky.SetActive(false);
        TeamRank.SetActive(false);
        SetLevel(_cBattlereward);
    }

    public void SetLevel(ZalviTix.s2c_battlereward _cBattlereward)
    {
        if (null == lb_lv)
        {
            return;
        }

        // n is this battle's experience reward, taken from the reward controller; the label prefix
        // reads "experience increase".
        int n = UISingleton<BattleRewardCtrl>.Instance.GeteRewardNum(eRewardType.eRewardExp);
        lb_lvadd.text = "经验增加" + n;
        // 角色等级
        lb_lv.text = CoreGame.Instance.ClientPlayerInstance.level.ToString();

        // 经验
        if (null == lb_value || null == lv_slider)
        {
            return;
        }

        UserLevelData item = SingletonTable<UserLevelConfigManager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.level);
        if (item != null)
        {
            slider_max = item.exp;
            slider_cur = CoreGame.Instance.ClientPlayerInstance.exp;
            // The start is the current experience minus the gain. For example, exp 30 after a gain
            // of 50 gives a start of -20.
            slider_start = CoreGame.Instance.ClientPlayerInstance.exp - n;

            // Experience lower than the gain means the gain crossed a level boundary, so the
            // level-up marker is shown.
            if (CoreGame.Instance.ClientPlayerInstance.exp < n)
            {
                levelUp.gameObject.SetActive(true);
            }
            else
            {
                levelUp.gameObject.SetActive(false);
            }
            // Only a found level row arms the animation; a missing row leaves the bar untouched.
            bplay = true;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        UpdateExpSlider();
    }

    public void UpdateExpSlider()
    {
        if (!bplay)
        {
            return;
        }
        //如果当前的经验比之前的经验大的话;
        if (slider_cur > slider_start)
        {
            //更新进度条数值
            lv_slider.value += Time.deltaTime * 1.0f * (slider_cur - slider_start) / slider_max;
            // Each frame the bar advances by deltaTime times the gain's share of the level, so the
            // whole gain takes about one second; a gain of 50 on a 100 level moves 0.5 per second.
            // The bar moves on from whatever value it already shows, and the label scales that
            // value back to experience points.
            lb_value.text = (int)(slider_max * lv_slider.value) + "/" + slider_max;
            float exp_per = slider_cur / slider_max;
            // The bar stops at the current experience share and the animation disarms; 30 of 100
            // rests at 0.3.
            if (lv_slider.value >= exp_per)
            {
                lv_slider.value = exp_per;
                bplay = false;
            }
        }
    }
}
