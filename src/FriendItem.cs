/*
 * Renders one player row in one of three layouts chosen by FriendType: an existing friend, a
 * search result that can be added, or a pending request to accept or reject. Init stores the user
 * id and name, looks up the head icon and rank rows, then toggles the layout roots and fills the
 * labels, through SetUI or directly for the audit widgets. The buttons send friend operations for
 * the stored userid, open a delete confirmation, or request the player's profile. Init must run
 * before any click, since every handler reads userid.
 */
using UnityEngine;
using ZalviTix;
using DMProtocol;

public class FriendItem : MonoBehaviour
{
    [SerializeField]
    private GameObject frienditem;
    [SerializeField]
    private GameObject audititem;
    [SerializeField]
    private GameObject addFrienditem;

    [SerializeField]
    private GameObject delectbtn;
    [SerializeField]
    private GameObject refusebtn;
    [SerializeField]
    private GameObject agreebtn;
    [SerializeField]
    private GameObject applybtn;
    [SerializeField]
    private GameObject friendbtn;
    [SerializeField]
    private GameObject Alreadyappliedbtn;

    [SerializeField]
    private GameObject friend;
    [SerializeField]
    private GameObject audit;

    [SerializeField]
    private GameObject bg_friends;
    [SerializeField]
    private GameObject bg_addfriends;

    [SerializeField]
    private UILabel playername_friends;
    [SerializeField]
    private UILabel danNane_friends;
    [SerializeField]
    private UILabel loginTime_friends;
    [SerializeField]
    private UISprite danIcon_friends;
    [SerializeField]
    private UISprite iconhead_friends;
    [SerializeField]
    private UILabel gameing_friends;
    [SerializeField]
    private GameObject headportraitbtn_friends;


    [SerializeField]
    private UILabel playername_audit;
    [SerializeField]
    private UILabel danNane_audit;
    [SerializeField]
    private UILabel loginTime_audit;
    [SerializeField]
    private UISprite danIcon_audit;
    [SerializeField]
    private UISprite iconhead_audit;
    [SerializeField]
    private UILabel gameing_audit;
    [SerializeField]
    private GameObject headportraitbtn_audit;

    /// <summary>
    /// Set by Init and used by every button handler; it is 0 until then.
    /// </summary>
    private int userid;
    private string friendsName;





    void Start()
    {
        UIEventListener.Get(delectbtn).onClick = delectbtnClick;
        UIEventListener.Get(refusebtn).onClick = refusebtnClick;
        UIEventListener.Get(agreebtn).onClick = agreebtnClick;
        UIEventListener.Get(applybtn).onClick = applybtnClick;
        UIEventListener.Get(headportraitbtn_friends).onClick = OnClickToPlayerInfo;
    }

    private void applybtnClick(GameObject go)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        // When bUser is true for this id, message 29 is shown and no request goes out.
        if (CoreGame.Instance.ClientPlayerInstance.bUser(userid))
        {
            UISingleton<MessageCtrl>.Instance.Show(29,UIMessageType.none);
            return;
        }
        ZalviTix.NetRequest.Send_friend_option(eFriendsOpt.ApplyFriend,userid);
        // The buttons switch to the applied state at once, without waiting for a server reply.
        applybtn.SetActive(false);
        friendbtn.SetActive(false);
        Alreadyappliedbtn.SetActive(true);

    }
    private void agreebtnClick(GameObject go)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        ZalviTix.NetRequest.Send_friend_option(eFriendsOpt.AgreeApply,userid);
        // After the reply is sent, FriendsCtrl is told to update its friend data for this id.
        UISingleton<FriendsCtrl>.Instance.UpdateFridensDic(userid);
    }
    private void refusebtnClick(GameObject go)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        ZalviTix.NetRequest.Send_friend_option(eFriendsOpt.RejectApply, userid);
        UISingleton<FriendsCtrl>.Instance.UpdateFridensDic(userid);

    }
    private void delectbtnClick(GameObject go)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        // Deletion is not sent here; the room prompt box receives 1, the id and the name, and
        // handles confirmation.
        UISingleton<RoomPromptboxCtrl>.Instance.SetData(new ParamData(1,null,userid,friendsName));
        UISingleton<RoomPromptboxCtrl>.Instance.OpenView(UIASSETS_ID.UIRoomPromptboxView);
    }

    /// <summary>
    /// 点击查看玩家属性
    /// </summary>
    /// <param name="obj"></param>
    void OnClickToPlayerInfo(GameObject obj)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        ZalviTix.NetRequest.Send_ShowPlayerInfo_Msg(userid);
    }
    public void Init(stFrindInfo _stFrindInfo, FriendType _friendType)
    {
        // A null record leaves the row untouched, keeping its previous data and ids.
        if (_stFrindInfo == null)
        {
            return;
        }
        userid = _stFrindInfo.userid;
        friendsName = _stFrindInfo.name;
        // A missing head icon row is tolerated, because each layout only sets the avatar sprite
        // when headdata is not null.
        HeadIconData headdata = SingletonTable<HeadIconManager>.Instance.GetItem(_stFrindInfo.headid);
        
        Fractionposition _fractionposition;
        // Rank 0 falls back to the first entry of the rank table, so a player with rank 0 still
        // gets an icon and a title.
        if (_stFrindInfo.duan == 0)
        {
            _fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(SingletonTable<FractionpositionManager>.Instance.GetAllItem()[0].ID);
        }
        else
        {
            _fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(_stFrindInfo.duan);
        }
        // Only logged. Each layout below skips a missing rank entry.
        if(_fractionposition == null)
        {
            ClientLog.Instance.LogError(string.Format("ID为{0}的段位为空", _stFrindInfo.duan));
        }
        // friends and addFriend share the friend widgets filled by SetUI and differ in their
        // background and in which button strip is shown; audit uses its own widget set.
        if (_friendType == FriendType.friends)
        {
            // friend and audit are the two top-level roots, and each layout keeps only one of them
            // active.
            friend.SetActive(true);
            audit.SetActive(false);
            bg_friends.SetActive(true);
            bg_addfriends.SetActive(false);

            SetUI(_stFrindInfo, headdata, _fractionposition);
            frienditem.SetActive(true);
            audititem.SetActive(false);
            addFrienditem.SetActive(false);


        }
        else if (_friendType == FriendType.addFriend)
        {
            friend.SetActive(true);
            audit.SetActive(false);
            bg_friends.SetActive(false);
            bg_addfriends.SetActive(true);

            SetUI(_stFrindInfo, headdata, _fractionposition);
            frienditem.SetActive(false);
            audititem.SetActive(false);
            addFrienditem.SetActive(true);

            // isFriends 0 shows the apply button, 1 shows the already-friend button and 2 shows
            // the already-applied button; any other value leaves all three as they were.
            if (_stFrindInfo.isFriends == 0)
            {
                applybtn.SetActive(true);
                friendbtn.SetActive(false);
                Alreadyappliedbtn.SetActive(false);
            }
            else if (_stFrindInfo.isFriends == 1)
            {
                applybtn.SetActive(false);
                friendbtn.SetActive(true);
                Alreadyappliedbtn.SetActive(false);
            }
            else if (_stFrindInfo.isFriends == 2)
            {
                applybtn.SetActive(false);
                friendbtn.SetActive(false);
                Alreadyappliedbtn.SetActive(true);
            }

        }
        else if (_friendType == FriendType.audit)
        {
            friend.SetActive(false);
            audit.SetActive(true);

            playername_audit.text = _stFrindInfo.name;
            if (headdata != null)
            {
                iconhead_audit.spriteName = headdata.resource_name_middle;
            }
            if (_fractionposition != null)
            {
                danIcon_audit.spriteName = _fractionposition.resname;
                danNane_audit.text = _fractionposition.position;
            }
            // onlineState 0 shows the relative last-online time. Other states hide that time and
            // show a status label: 3 is online, 2 is in a team and 1 is in a game.
            if (_stFrindInfo.onlineState == 0)
            {
                gameing_audit.gameObject.SetActive(false);
                loginTime_audit.gameObject.SetActive(true);
                loginTime_audit.text = GetTime(_stFrindInfo.lastOnline);

            }
            else
            {
                gameing_audit.gameObject.SetActive(true);
                // The login label is hidden here and shown again in the offline path.
                loginTime_audit.gameObject.SetActive(false);
                if (_stFrindInfo.onlineState == 3)
                {
                    gameing_audit.text = "在线";
                }
                else if (_stFrindInfo.onlineState == 2)
                {
                    gameing_audit.text = "组队中";
                }
                else if (_stFrindInfo.onlineState == 1)
                {
                    gameing_audit.text = "游戏中";
                }
                else if (_stFrindInfo.onlineState == 0)
                {
                    gameing_audit.text = "不在线";
                }
            }

            frienditem.SetActive(false);
            audititem.SetActive(true);
            addFrienditem.SetActive(false);

        }
    }
    /// <summary>
    /// Fills the shared friend widgets. The head icon and rank are skipped when their rows are
    /// null, which keeps the earlier sprites. An onlineState outside 0 to 3 shows the status label
    /// with its old text.
    /// </summary>
    private void SetUI(stFrindInfo _stFrindInfo, HeadIconData headdata, Fractionposition _fractionposition)
    {
        playername_friends.text = _stFrindInfo.name;
        if (headdata != null)
        {
            iconhead_friends.spriteName = headdata.resource_name_middle;
        }
        if (_fractionposition != null)
        {
            danIcon_friends.spriteName = _fractionposition.resname;
            danNane_friends.text = _fractionposition.position;
        }
        gameing_friends.gameObject.SetActive(false);
        loginTime_friends.text = GetTime(_stFrindInfo.lastOnline); ;
        if (_stFrindInfo.onlineState == 0)
        {
            gameing_friends.gameObject.SetActive(false);
            loginTime_friends.gameObject.SetActive(true);
            loginTime_friends.text = GetTime(_stFrindInfo.lastOnline);
        }
        else
        {
            gameing_friends.gameObject.SetActive(true);
            loginTime_friends.gameObject.SetActive(false);
            // The friend layout labels state 3 as online and idle, while the audit layout labels
            // it as online.
            if (_stFrindInfo.onlineState == 3)
            {
                gameing_friends.text = "在线空闲";
            }
            else if (_stFrindInfo.onlineState == 2)
            {
                gameing_friends.text = "组队中";
            }
            else if (_stFrindInfo.onlineState == 1)
            {
                gameing_friends.text = "游戏中";
            }
        }
    }
    /// <summary>
    /// Turns seconds since last online into a relative phrase, using 30-day months and a 360-day
    /// year. For example, 7200 gives 2 hours ago, 100000 gives 1 day ago and 5000000 gives 1 month
    /// ago. Anything from 31104000 seconds up shows one year ago, and negative values fall into the
    /// seconds branch.
    /// </summary>
    private string GetTime(int second)
    {
        string time = string.Empty;
        if (second < 60)
        {
            time = second + "秒前";
        }
        else if (second >= 60 && second < 3600)
        {
            time = second / 60 + "分钟前";


        }
        else if (second >= 3600 && second < 24 * 60 * 60)
        {
            time = second / 60 / 60 + "小时前";
        }
        else if (second >= 24 * 60 * 60 && second < 24 * 60 * 60 * 30)
        {
            time = second / 60 / 60 / 24 + "天前";
        }
        else if (second >= 24 * 60 * 60 * 30 && second < 24 * 60 * 60 * 30 * 12)
        {
            time = second / 60 / 60 / 24 / 30 + "月前";
        }
        else
        {
            time = "一年前";
        }


        return time;
    }

}
