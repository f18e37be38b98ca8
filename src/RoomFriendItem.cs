/*
 * A list item for a friend who can be invited. BaseListItem data binding calls OnSetItemData,
 * which stores the friend's id and fills name, rank, head icon and online state through SetUI.
 * Only a friend whose state is 3 gets an active invite button; clicking it plays a sound, sends a
 * friend request for the stored id and swaps the button for the invited marker.
 */
using UnityEngine; 

public class RoomFriendItem : BaseListItem
{
    [SerializeField]
    GameObject invitationBtn;   //邀请按钮
    [SerializeField]
    GameObject HasInvitedBtn;   //已邀按钮
    [SerializeField]
    GameObject lblState_00;     //状态 离线
    [SerializeField]
    GameObject lblState_01;     //状态 在线
    [SerializeField]
    GameObject lblState_02;     //状态 游戏中
    [SerializeField]
    GameObject lblState_03;     //状态 空闲中
    [SerializeField]
    UILabel lblPlayerName;      //玩家名字
    [SerializeField]
    UILabel lblDanGrading;      //玩家等级
    [SerializeField]
    UISprite iconDanGrading;    //等级图标
    [SerializeField]
    UISprite HeadPortrait;      //头像

    /// <summary>
    /// Set by OnSetItemData and read by the invite click; 0 until the item is bound.
    /// </summary>
    int userid; //玩家ID
    void Start()
    {
        // Reset once so the item shows upright at unit size under its list parent.
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        //添加事件
        UIEventListener.Get(invitationBtn).onClick = invitationBtnClick;
    }

    //按下邀请按钮
    void invitationBtnClick(GameObject go)
    {
        //播发声音
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1.0f);
        //向面邀请好友
        ZalviTix.NetRequest.Send_RequstFriend(userid);

        //按钮显示情况
        invitationBtn.SetActive(false);
        // The invited marker stays until the next SetUI, which hides it again in every handled
        // state.
        HasInvitedBtn.SetActive(true);
    }

    public override void OnSetItemData(int index, object obj)
    {
        itemIndex = index;
        // The as cast yields null for any other object type, and the next line would then throw.
        stFrindInfo _stFrindInfo = obj as stFrindInfo;
        userid = _stFrindInfo.userid;
        SetUI(_stFrindInfo);
    }

    void SetUI(stFrindInfo _stFrindInfo)
    {
        HeadIconData _HeadIconData = SingletonTable<HeadIconManager>.Instance.GetItem(_stFrindInfo.headid);     //头像数据
        Fractionposition _Fractionposition;
        // A duan of 0 looks up rank entry 101.
        if (_stFrindInfo.duan == 0)
        {
            _Fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(101);      //段位数据
        }
        else
        {
            _Fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(_stFrindInfo.duan);
        }
        lblPlayerName.text = _stFrindInfo.name;              //设置玩家名称
        // Missing table rows leave the old text and sprites, which on a reused list item belong to
        // the previous friend.
        if (_Fractionposition != null)
        {
            lblDanGrading.text = _Fractionposition.position;    //设置段位
            iconDanGrading.spriteName = _Fractionposition.resname;  //设置段位图片
        }
        if (_HeadIconData != null)
        {
            HeadPortrait.spriteName = _HeadIconData.resource_name_middle; //设置头像
        }


        // Only state 3 allows inviting: the invite button shows and the invited marker is cleared.
        if (_stFrindInfo.onlineState == 3)
        {
            invitationBtn.SetActive(true);
            HasInvitedBtn.SetActive(false);

            lblState_00.SetActive(false);
            lblState_01.SetActive(false);
            lblState_02.SetActive(false);
            lblState_03.SetActive(true);
        }
        else
        {
            // Other states hide both buttons; a state outside 0 to 3 also leaves the four state
            // labels as they were.
            invitationBtn.SetActive(false);
            HasInvitedBtn.SetActive(false);

            //0:离线 1在线 2游戏中 3空闲中
            if (_stFrindInfo.onlineState == 2)
            {
                lblState_00.SetActive(false);
                lblState_01.SetActive(false);
                lblState_02.SetActive(true);
                lblState_03.SetActive(false);
            }
            else if (_stFrindInfo.onlineState == 0)
            {
                lblState_00.SetActive(true);
                lblState_01.SetActive(false);
                lblState_02.SetActive(false);
                lblState_03.SetActive(false);
            }
            else if (_stFrindInfo.onlineState == 1)
            {
                lblState_00.SetActive(false);
                lblState_01.SetActive(true);
                lblState_02.SetActive(false);
                lblState_03.SetActive(false);
            }
        }

    }


}
