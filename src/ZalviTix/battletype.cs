namespace ZalviTix
{
    /// <summary>
    /// Battle mode. LIMIT, TEAM and ENTERTAINMENT are the room types the server sends
    /// (s2c_enterbattle/s2c_battleresult.roomtype, Send_EnterBattle_Msg); the numbers are also
    /// UIBattleView.SetModel's layouts (3 career, 4 guide).
    /// </summary>
    public enum battletype
    {
        NONE = -1,
        BATTLETYPE_LIMIT = 0,
        BATTLETYPE_TEAM = 1,
        BATTLETYPE_ENTERTAINMENT = 2,
        BATTLETYPE_CareerMode = 3,
        BATTLETYPE_GUIDEMODE = 4,
        BATTLETYPE_DRIVER = 5,
        /// <summary>
        /// Read only as a mode without team colours; no code enters it, and it is not
        /// BATTLETYPE_ENTERTAINMENT, which is a team mode.
        /// </summary>
        BATTLETYPE_Entertainment = 6,
    }

    /// <summary>
    /// c2s_friend_option.option.
    /// </summary>
    public enum eFriendsOpt
    {
        ApplyFriend = 0,
        AgreeApply,
        RejectApply,
        DeleteFriend,
    }

    /// <summary>
    /// c2s_get_friendlist.tag and s2c_syn_friends.tag (3 is search results).
    /// </summary>
    public enum eFriendsTag
    {
        FriendList = 0,
        RecommandList = 1,
        ApplyList = 2,
    }
}
