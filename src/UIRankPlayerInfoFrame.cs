/*
 * Popup panel that shows another player's summary from an s2c_minPlayerInfo message. It covers
 * name, level, the gold bonus looked up by level, account id, season scores, first-place and kill
 * counts, total matches and the head icon. Init wires the back button, fills the labels from
 * data.info and plays the UIvertical animation. The back button only deactivates the GameObject,
 * so the frame can be shown again by calling Init with new data.
 */
using UnityEngine;
using ZalviTix;

public class UIRankPlayerInfoFrame : MonoBehaviour
{
    [SerializeField]
    private Animation m_Animation;
    /// <summary>
    /// 当前赛季分数
    /// </summary>
    [SerializeField]
    private UILabel _lblThisSeasonScore;
    /// <summary>
    /// 历史最高赛季分数
    /// </summary>
    [SerializeField]
    private UILabel _lblHighSeasonScore;
    /// <summary>
    /// 第一次数量
    /// </summary>
    [SerializeField]
    private UILabel _lblTopOneCount;
    /// <summary>
    /// 单日最高击杀
    /// </summary>
    [SerializeField]
    private UILabel _lblSingleLevelKillCount;
    /// <summary>
    /// 累计击杀
    /// </summary>
    [SerializeField]
    private UILabel _lblTitleKillCount;
    /// <summary>
    /// 参加总比赛数
    /// </summary>
    [SerializeField]
    private UILabel _lblJoinBattleCount;
    /// <summary>
    /// iconheadicon
    /// </summary>
    [SerializeField]
    private UISprite headicon;
    /// <summary>
    /// 名称
    /// </summary>
    [SerializeField]
    private UILabel _lblPlayerName;
    /// <summary>
    /// 等级
    /// </summary>
    [SerializeField]
    private UILabel _lblLevel;
    /// <summary>
    /// 加成
    /// </summary>
    [SerializeField]
    private UILabel _lblAddition;
    /// <summary>
    /// 账号
    /// </summary>
    [SerializeField]
    private UILabel _lblAccount;

    [SerializeField]
    private GameObject Btn_Back;
    public UIRankPlayerInfoFrame()
    {
    }

    public void Init(s2c_minPlayerInfo data)
    {
        // Assigning onClick replaces any earlier handler, so repeated Init calls still leave a
        // single handler.
        UIEventListener.Get(Btn_Back).onClick = OnBtnBack;
        this.SetUI(data.info);
        m_Animation.Play("UIvertical");
    }

    private void OnBtnBack(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }


    void SetUI(stMiniPlayerInfo data)
    {
        // When info is null, every label keeps the text of the previously shown player.
        if (data == null)
            return;
        // Each label is null-checked, so a prefab that lacks one of these fields still shows the
        // others.
        if (null != _lblPlayerName)
        {
            _lblPlayerName.text = data.playerName;
        }

        if (null != _lblLevel)
        {
            _lblLevel.text = data.level.ToString();
        }
        // The level table row supplies addgold, shown as a percentage; for example, addgold 15
        // becomes "+15%". Without a row, the label keeps its old text.
        UserLevelData levelData = SingletonTable<UserLevelConfigManager>.Instance.GetItem(data.level);
        if (null != _lblAddition && levelData != null)
        {
            _lblAddition.text = "+" + levelData.addgold.ToString() + "%";
        }

        if (null != _lblAccount)
        {
            _lblAccount.text = data.userid.ToString();
        }
        if (null != _lblThisSeasonScore)
        {
            _lblThisSeasonScore.text = data.thisSeasonScore.ToString();
        }
        if (null != _lblHighSeasonScore)
        {
            _lblHighSeasonScore.text = data.maxSeasonScore.ToString();
        }
        if (null != _lblTopOneCount)
        {
            _lblTopOneCount.text = data.firstNum.ToString();
        }
        if (null != _lblSingleLevelKillCount)
        {
            _lblSingleLevelKillCount.text = data.maxKillNum.ToString();
        }
        if (null != _lblTitleKillCount)
        {
            _lblTitleKillCount.text = data.allKillNum.ToString();
        }
        if (null != _lblJoinBattleCount)
        {
            _lblJoinBattleCount.text = data.allPlayNum.ToString();
        }
        // The head icon uses the large resource name, while the ranking row uses the small one.
        HeadIconData headdata = SingletonTable<HeadIconManager>.Instance.GetItem(data.headid);
        if(headdata!=null)
        headicon.spriteName = headdata.resource_name_max;
    }
}
