/*
 * Shows one achievement task with its title, reward amounts, progress and claim state, and claims
 * the reward on click. InitData stores the server record, looks up the task row by id, fills the
 * reward labels and derives progress from the row's finish string. The claim click then reads
 * those labels back to build the reward popup list. A claim is sent only for state 1, and at most
 * once per instance, guarded by _bDeal.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskItem : MonoBehaviour
{
    [SerializeField]
    private UIButton _btnReceiveBtn;            //领取奖励点击按钮
    [SerializeField]
    private UILabel _lblTitleText;              //标题
    [SerializeField]
    private UILabel _lblSliderNum;              //进度数值
    [SerializeField]
    private UILabel _lblGoldCount;              //金币数量
    [SerializeField]
    private UILabel _lblDiamondCount;           //钻石数量
    [SerializeField]
    private UISlider _slider;                   //任务进度条
    [SerializeField]
    private GameObject _objLingQu;              //领取背景标识
    [SerializeField]
    private GameObject _objWeiWanCheng;			//未完成标识
    [SerializeField]
    private GameObject _objYiLingQu;			//成就已领取
    [SerializeField]
    private GameObject _objEffectPoint;			//特效
    [SerializeField]
    private GameObject goldParent;
    [SerializeField]
    private GameObject gemParent;
    [SerializeField]
    private UILabel lblexpcount;
    /// <summary>
    /// Set only by InitData; the claim click dereferences it, so InitData must run first.
    /// </summary>
    private s2c_achievementdata _data;          //数据
    private bool _bDeal;                        //领取奖励状态,防止连续点击,向服务器发起两次领取请求
    float _fClickCurrectTime = 0f;
    bool _bClickLimit = false; 
    void Start()
    {
        UIEventListener.Get(_btnReceiveBtn.gameObject).onClick = OnClickReceiveBtn;
    }

    //点击领取奖励按钮
    public void OnClickReceiveBtn(GameObject go)
    {
        //未完成或者已领取
        if (_data.state == 0)
        {
            // States 0 and 2 are unfinished and already claimed, so nothing is sent.
            return;
        }
        if (_data.state == 2)
        {
            return;
        }

        //正在领取
        if (_bDeal)
        {
            return;
        }

        // A task id missing from the table stops the claim before any popup or request.
        TaskData _statisticsData = SingletonTable<TaskDataManager>.Instance.GetItem(_data.id);
        if (_statisticsData == null)
        {
            return;
        }

        // The table decides which rewards appear, but the amounts are parsed back from the labels
        // InitData filled, so those labels must hold plain integers.
        int goldNumber = _statisticsData.gold;
        int gemNumber = _statisticsData.diamond;
        List<attleAwardData> awardlist = new List<attleAwardData>();
        if (goldNumber > 0)
        {
            attleAwardData _attleAwardData = new attleAwardData();
            _attleAwardData.titlename = "金币";
            _attleAwardData.spritename = "5";
            _attleAwardData.num =int.Parse( _lblGoldCount.text );
            awardlist.Add(_attleAwardData);
            UmengAnalytics.GetGold("任务获得金币", _attleAwardData.num);
            UmengAnalytics.SetTaskGoldOutput("任务", _statisticsData.name, _attleAwardData.num);
        }
        if (gemNumber > 0)
        {
            attleAwardData _attleAwardData = new attleAwardData();
            _attleAwardData.titlename = "钻石";
            _attleAwardData.spritename = "4";
            _attleAwardData.num = int.Parse(_lblDiamondCount.text);
            awardlist.Add(_attleAwardData);
            UmengAnalytics.GetGem("任务获得钻石", _attleAwardData.num);
            UmengAnalytics.SetTaskGemOutput("任务", _statisticsData.name, "完成",_attleAwardData.num, "任务");
        }
        // Experience is parsed every time and added only when positive; unlike gold and gems, it
        // is not checked against the table.
        int expnumber = int.Parse(lblexpcount.text);
        if (expnumber > 0)
        {
            attleAwardData _attleAwardData = new attleAwardData();
            _attleAwardData.titlename = "经验";
            _attleAwardData.spritename = "8";
            _attleAwardData.num = expnumber;
            awardlist.Add(_attleAwardData);
            UmengAnalytics.SetTaskExpOutput("任务", _statisticsData.name, "完成", expnumber);
        }
        // The popup opens with the built list before the claim request is sent.
        UISingleton<BattleRewardCtrl>.Instance.BReward = true;
        UISingleton<BattleRewardCtrl>.Instance.OpenLuckyReward(awardlist);
	    //领取对应任务奖励
        ZalviTix.NetRequest.Send_ReciveTask_Msg(_data.id);
        // Set only after the request goes out, and nothing in this class clears it, so later
        // clicks on this instance return early.
        _bDeal = true;
    }

    //成就数据
    public void InitData(s2c_achievementdata data)
    {
        // A null record leaves the item showing its previous data.
        if (data == null)
        {
            return;
        }
        _data = data;
        TaskData _statisticsData = SingletonTable<TaskDataManager>.Instance.GetItem(data.id);
        // The reward parents are shown only for positive amounts; experience has no parent toggle.
        goldParent.SetActive(_statisticsData.gold > 0);
        gemParent.SetActive(_statisticsData.diamond > 0);
        if (null != _lblTitleText)
        {
            _lblTitleText.text = _statisticsData.name;
        }

        //奖励数值
        if (null != _lblGoldCount)
        {
            _lblGoldCount.text = _statisticsData.gold.ToString();
        }
        if (null != _lblDiamondCount)
        {
            _lblDiamondCount.text = _statisticsData.diamond.ToString();
        }
        if (lblexpcount != null)
        {
            lblexpcount.text = _statisticsData.exp.ToString();
        }

        //当前数值
        int _number = data.count;

        //数值以及路径
        string[] _arrayConditions = _statisticsData.finish.Split(',');

        //目标最大值
        int _iTargetNumber = int.Parse(_arrayConditions[1]);

        // The target is the second comma-separated field of the finish string; with target 10 and
        // count 12, the label reads 10/10.
        if (null != _lblSliderNum)
        {
            if (_number > _iTargetNumber)
            {
                _number = _iTargetNumber;
            }
            _lblSliderNum.text = _number.ToString() + "/" + _iTargetNumber.ToString();
        }

        //任务条
        if (null != _slider)
        {
            // The slider shows the fraction done, e.g. 3 of 10 gives 0.3.
            _slider.value = (float)_number / (float)_iTargetNumber;
        }

        //领取标识
        if (null != _objLingQu && null != _objWeiWanCheng)
        {
            //是否完成,完成就可以领取
            if (_data.state == 1)
            {
                // Each known state shows exactly one of the three markers; any other state value
                // leaves them as they were.
                _objLingQu.SetActive(true);
                _objWeiWanCheng.SetActive(false);
                _objYiLingQu.SetActive(false);
            }
            else if (_data.state == 0)	//未完成
            {
                _objLingQu.SetActive(false);
                _objWeiWanCheng.SetActive(true);
                _objYiLingQu.SetActive(false);
            }
            else if (_data.state == 2)	//成就领取完成
            {
                _objYiLingQu.SetActive(true);
                _objLingQu.SetActive(false);
                _objWeiWanCheng.SetActive(false);
            }
        }
    }
}
