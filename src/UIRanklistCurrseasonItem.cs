/*
 * Row of the current-season ranking list, filled through OnSetItemData from a rankdata object and
 * its zero-based list index. The top three positions show a numbered sprite, and the rest show a
 * numeric label. The row also shows the rank title from the fraction table, the cup mark and a
 * head sprite. Clicking the head plays the button sound and requests that player's info using the
 * uid stored when the row was filled.
 */
using UnityEngine;
using ZalviTix;

public class UIRanklistCurrseasonItem : BaseListItem
{
    /// <summary>
    /// 房间玩家名称
    /// </summary>
    [SerializeField]
    private UILabel lblplayername;

    /// <summary>
    /// 房间玩家排名
    /// </summary>
    [SerializeField]
    private UILabel lblRanking;

    /// <summary>
    /// 房间玩家排名图标
    /// </summary>
    [SerializeField]
    private UISprite iconRanking;

    /// <summary>
    /// 房间玩家军衔图片
    /// </summary>
    [SerializeField]
    private UISprite icondangrading;

    /// <summary>
    /// 房间玩家军衔的文本
    /// </summary>
    [SerializeField]
    private UILabel lbldangradingText;

    /// <summary>
    /// 房间玩家守擂城杯框
    /// </summary>
    [SerializeField]
    private UISprite framecup;

    /// <summary>
    /// 房间玩家守擂城杯图标
    /// </summary>
    [SerializeField]
    private UISprite iconcup;

    /// <summary>
    /// 房间玩家守擂城杯数量
    /// </summary>
    [SerializeField]
    private UILabel lblcup;

    /// <summary>
    /// 头像
    /// </summary>
    [SerializeField]
    private UITexture iconhead;

    /// <summary>
    /// 头像
    /// </summary>
    [SerializeField]
    private UISprite iconheadSprite;

    /// <summary>
    /// 底图
    /// </summary>
    [SerializeField]
    private GameObject basebg1;

    /// <summary>
    /// 点击头像
    /// </summary>
    [SerializeField]
    private GameObject headportrait;

    private int userId;

    /// <summary>
    /// 第一名的buffer
    /// </summary>
    private string rankingfirst = "paihangbang_shuzi01";

    /// <summary>
    /// 第二名的buffer
    /// </summary>
    private string rankingsecond = "paihangbang_shuzi02";

    /// <summary>
    /// 第三名的buffer
    /// </summary>
    private string rankingthirthy = "paihangbang_shuzi03";
    public UIRanklistCurrseasonItem()
    {
    }

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        // The handler is set on every data update because list rows are reused for different
        // entries; it reads the userId stored just below.
        UIEventListener.Get(headportrait).onClick = OnClickToPlayerInfo;

        // The "as" cast gives null when obj is not a rankdata.
        rankdata data = obj as rankdata;
        userId = data.uid;
        SetUI(data, index);
    }

    void SetUI(rankdata data, int rank)
    {
        lblplayername.text = "" + data.username;

        // str holds a sprite name for indexes 0 to 2 and is replaced by the display number for
        // later ones.
        string str = "1";

        if (rank == 0)
        {
            str = rankingfirst;
        }
        else if (rank == 1)
        {
            str = rankingsecond;
        }
        else if (rank == 2)
        {
            str = rankingthirthy;
        }

        // The index is zero-based: 0 to 2 use the sprites, while, for example, index 3 shows the
        // label "4".
        if (rank <= 2)
        {
            iconRanking.gameObject.SetActive(true);
            lblRanking.gameObject.SetActive(false);
            iconRanking.spriteName = str;
        }
        else
        {
            iconRanking.gameObject.SetActive(false);
            lblRanking.gameObject.SetActive(true);
            str = (rank + 1).ToString();
            lblRanking.text = "" + str;
        }

        // The dan value selects the rank-title row. If no row exists, the sprite and text from the
        // row's previous entry remain.
        Fractionposition fraction = SingletonTable<FractionpositionManager>.Instance.GetItem(data.dan);
        if (fraction != null)
        {
            icondangrading.spriteName = fraction.resname2;
            lbldangradingText.text = fraction.position;
        }
        lblcup.text = "" + data.mark;

        // Only the sprite head is set here, and the iconhead texture is left as it is.
        HeadIconData headdata = SingletonTable<HeadIconManager>.Instance.GetItem(data.head);
        if (headdata != null)
        {
            iconheadSprite.spriteName = headdata.resource_name_min;
        }
    }

    private void OnClickToPlayerInfo(GameObject obj)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false);

        NetRequest.Send_ShowPlayerInfo_Msg(userId);
    }
}
