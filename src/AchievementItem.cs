/*
 * Shows one achievement row. InitData fills the title, reward amounts, progress and state marker
 * from a server record and the achievement table, and the receive button's click handler turns
 * that state into a reward popup and a claim request. The popup reads its amounts back from the
 * labels InitData filled, so InitData must run before a click is handled. A per-row flag stops a
 * second claim from being sent from the same row.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalviTix;

public class AchievementItem : MonoBehaviour
{
    [SerializeField]
    private UIButton _btnReceiveBtn;
    [SerializeField]
    private UILabel _lblTitleText;
    [SerializeField]
    private UILabel _lblSliderNum;
    [SerializeField]
    private UILabel _lblGoldCount;
    [SerializeField]
    private UILabel _lblDiamondCount;
    [SerializeField]
    private UISlider _slider;
    [SerializeField]
    private GameObject _objLingQu;
    [SerializeField]
    private GameObject _objWeiWanCheng;
    [SerializeField]
    private GameObject _objYiLingQu;
    [SerializeField]
    private GameObject _objEffectPoint;

    /// <summary>
    /// Set once a claim request has gone out. No shown code clears it, so later clicks on this row
    /// do nothing.
    /// </summary>
    private bool _bDeal;

    private s2c_achievementdata _data;
    //0未完成//1已完成未领取//2已领取

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_btnReceiveBtn.gameObject).onClick = OnClickReceiveBtn;
    }

    /// <summary>
    /// 领取成就奖励
    /// </summary>
    public void OnClickReceiveBtn(GameObject go)
    {
        if (_data.state == 0)
            return;
        // Reached for any state other than 0 and 2, and only before this row has sent a claim.
        if (_data.state != 2 && _bDeal == false)
        {
            AchiData config = SingletonTable<AchiDataManager>.Instance.GetItem(_data.id);
            // With no table entry for the id, the click is ignored and nothing is sent.
            if (config == null)
            {
                return;
            }
            int goldNum = config.gold;
            int diamondNum = config.diamond;

            //获得奖励
            List<attleAwardData> listAward = new List<attleAwardData>();
            if (goldNum > 0)
            {
                attleAwardData award = new attleAwardData();
                award.titlename = "金币";
                award.spritename = "5";
                // The amount is read back from the label, which InitData set from the same table's
                // gold value; e.g. gold 200 gives the label 200 and award.num 200.
                award.num = int.Parse(_lblGoldCount.text);

                listAward.Add(award);
                // Two analytics events record the gold gained, one as a general gain and one as
                // task output under the achievement's name.
                UmengAnalytics.GetGold("成就获得金币", award.num);
                UmengAnalytics.SetTaskGoldOutput("成就", config.name, award.num);
            }

            if (diamondNum > 0)
            {
                attleAwardData award = new attleAwardData();
                award.titlename = "钻石";
                award.spritename = "4";
                award.num = int.Parse(_lblDiamondCount.text);

                listAward.Add(award);

                UmengAnalytics.GetGem("成就获得钻石", award.num);
                UmengAnalytics.SetTaskGemOutput("成就", config.name, "完成", award.num, "成就");
            }

            UISingleton<BattleRewardCtrl>.Instance.BReward = true;
            //打开获得物品界面
            UISingleton<BattleRewardCtrl>.Instance.OpenLuckyReward(listAward);

            //发包给服务器 成就领取   请求获取奖励
            ZalviTix.NetRequest.Send_ReciveAchi_Msg(_data.id);
            // Set right after the request, so any later click on this row is ignored even before
            // the server answers.
            _bDeal = true;
        }
    }

    /// <summary>
    /// 初始化item数据
    /// </summary>
    /// <param name="data"></param>
    public void InitData(s2c_achievementdata data)
    {
        // A null record leaves both the row and _data unchanged.
        if (data == null)
            return;
        _data = data;
        AchiData itemdata = SingletonTable<AchiDataManager>.Instance.GetItem(data.id);
        if (itemdata == null)
        {
            // _data is already stored when this error is logged, so a later click still sees the
            // new state and stops at the missing config.
            ClientLog.Instance.LogError("itemdata is null ................ Id =" + data.id);
            return;
        }
        if (null != _lblTitleText)
        {
            _lblTitleText.text = itemdata.name;
        }
        if (null != _lblGoldCount)
        {
            _lblGoldCount.text = itemdata.gold.ToString();
        }
        if (null != _lblDiamondCount)
        {
            _lblDiamondCount.text = itemdata.diamond.ToString();
        }

        int nCurAmount = data.count;
        //最大的数值
        string[] finished = itemdata.finish.Split(',');

        // The target is the second comma-separated field of finish. Example: with a target of 30
        // and a count of 45, the count is clamped and the row shows 30/30.
        int nMaxAmount = int.Parse(finished[1]);
        if (null != _lblSliderNum)
        {
            if (nCurAmount > nMaxAmount)//策划可配置天天成就目标为3级积分，两项积分完成30，第三项为完成条件  所以当当前值大于设置条件的时候要改成最大值显示
                nCurAmount = nMaxAmount;

            _lblSliderNum.text = nCurAmount.ToString() + "/" + nMaxAmount.ToString();
        }
        if (null != _slider)
        {
            // Float division gives the fill fraction; e.g. 12 of 30 gives 0.4.
            _slider.value = (float)nCurAmount / (float)nMaxAmount;
        }

        // States 0, 1 and 2 each leave exactly one of the three markers active; any other state
        // leaves the markers as they were.
        if (null != _objLingQu && null != _objWeiWanCheng)
        {
            if (_data.state == 1)// 可领取
            {
                _objLingQu.SetActive(true);
                _objWeiWanCheng.SetActive(false);
                _objYiLingQu.SetActive(false);
            }
            else if (_data.state == 0)//未完成
            {
                _objLingQu.SetActive(false);
                _objWeiWanCheng.SetActive(true);
                _objYiLingQu.SetActive(false);
            }
            else if (_data.state == 2)//已领取
            {
                _objYiLingQu.SetActive(true);
                _objLingQu.SetActive(false);
                _objWeiWanCheng.SetActive(false);
            }
        }
    }
}
