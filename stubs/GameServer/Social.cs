// Stand-in for the game's server: mail, friends and ranking lists, built from the accounts the server holds.
using System;
using System.Linq;
using ZalviTix;

public partial class GameServer
{
    void RegisterSocial()
    {
        On<c2s_mail_operation>(PACKID.C2S_MAIL_OPERATION, MailOperation);
        On<c2s_get_friendlist>(PACKID.C2S_GET_FRIENDLIST, (a, m) => SendFriends(a, m.tag));
        On<c2s_search_friend>(PACKID.C2S_SEARCH_FRIEND, (a, m) =>
        {
            string key = (m.name ?? "").Trim();
            Account[] found = key.Length == 0 ? new Account[0] : Accounts.Values.Where(o => o != a && o.Nick.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0).Take(20).ToArray();
            SendFriendList(a, 3, found);
        });
        On<c2s_friend_option>(PACKID.C2S_FRIEND_OPTION, FriendOption);
        On<c2s_RankList>(PACKID.C2S_RANKLIST, (a, m) => Send(a, PACKID.S2C_RANK_CURR_LEADERBOAR, RankList(a, m.rankType)));
        On<c2s_Rank_receiveaward>(PACKID.C2S_RANK_RECEIVEAWARD, (a, m) =>
        {
            int rank = RankOf(a, 0);
            if (a.LastSeasonRankAward != 1 || rank == 0) { Refuse(a, PACKID.S2C_RANK_LAST_RECEIVEAWARD, a.LastSeasonRankAward == 2 ? 32u : 30u); return; }
            a.LastSeasonRankAward = 2;
            int gold = (101 - rank) * 10, diamond = rank <= 10 ? 11 - rank : 0;
            a.Gold += gold; a.Diamond += diamond;
            SendToken(a);
            Send(a, PACKID.S2C_RANK_LAST_RECEIVEAWARD, new s2c_rank_last_receiveaward { gold = gold, diamond = diamond });
            SendReddot(a);
        });
    }

    /// <summary>operation 0 read (state 1), 1 claim the attachment (rewardid 1 gold / 2 diamonds) and remove, 2 delete.</summary>
    void MailOperation(Account a, c2s_mail_operation m)
    {
        maildata mail = a.Mails.FirstOrDefault(x => x.id == m.mailID);
        if (mail == null || m.operation < 0 || m.operation > 2) { Refuse(a, PACKID.S2C_MAIL_STATE, 30); return; }
        if (m.operation == 0)
        {
            mail.state = Math.Max(mail.state, 1);
            Send(a, PACKID.S2C_MAIL_STATE, new s2c_syn_mail_state { mailID = mail.id, state = mail.state });
        }
        else if (m.operation == 1)
        {
            if (mail.rewardid == 0) { Refuse(a, PACKID.S2C_SYN_DEL_MAIL, 32); return; }
            a.Mails.Remove(mail);
            Give(a, new[] { new stReward { type = mail.rewardid, itemnum = mail.count } });
            Send(a, PACKID.S2C_SYN_DEL_MAIL, new s2c_syn_del_mail { id = mail.id });
        }
        else
        {
            if (mail.rewardid != 0) { Refuse(a, PACKID.S2C_SYN_DEL_MAIL, 30); return; }
            a.Mails.Remove(mail);
            Send(a, PACKID.S2C_SYN_DEL_MAIL, new s2c_syn_del_mail { id = mail.id });
        }
        SendReddot(a);
    }

    /// <summary>Puts a mail in the account and pushes it when online.</summary>
    public void Mail(Account a, string title, string content, int rewardid, int count)
    {
        maildata m = AddMail(a, title, content, rewardid, count);
        Send(a, PACKID.S2C_SYN_NEW_MAIL, new s2c_syn_new_mail { item = Aged(m) });
        SendReddot(a);
    }

    /// <summary>A copy to send: the client reads a mail's time as the seconds since it was sent (mailItem.GetTime).</summary>
    static maildata Aged(maildata m)
    {
        return new maildata { id = m.id, time = Now() - m.time, titlelen = m.titlelen, title = m.title, contentlen = m.contentlen, content = m.content, rewardid = m.rewardid, count = m.count, state = m.state };
    }

    /// <summary>tag 0 friends, 1 recommended (other accounts, not friends), 2 applications to me.</summary>
    public void SendFriends(Account a, int tag)
    {
        Account[] l = tag == 0 ? a.Friends.Select(id => ById[id]).ToArray()
            : tag == 1 ? Accounts.Values.Where(o => o != a && !a.Friends.Contains(o.UserId)).OrderByDescending(o => o.Online).Take(10).ToArray()
            : a.Applies.Select(id => ById[id]).ToArray();
        SendFriendList(a, tag, l);
    }

    void SendFriendList(Account a, int tag, Account[] l)
    {
        stFrindInfo[] infos = l.Select(o => new stFrindInfo
        {
            userid = o.UserId, len = Len(o.Nick), name = o.Nick, headid = o.Head, duan = o.Duan, lastOnline = Now() - o.LastOnline,
            onlineState = !o.Online ? 0 : RoomOf(o) == null ? 3 : RoomOf(o).Playing ? 1 : 2,   // FriendItem: 3 idle, 2 in a room, 1 in a battle
            isFriends = a.Friends.Contains(o.UserId) ? 1 : o.Applies.Contains(a.UserId) ? 2 : 0
        }).ToArray();
        Send(a, PACKID.S2C_SYN_FRIENDS, new s2c_syn_friends { tag = tag, cnt = (uint)infos.Length, infoss = infos });
    }

    void FriendOption(Account a, c2s_friend_option m)
    {
        if (m.userid == a.UserId) { Refuse(a, PACKID.S2C_SYN_FRIENDS, 14); return; }
        if (!ById.TryGetValue(m.userid, out Account o)) { Refuse(a, PACKID.S2C_SYN_FRIENDS, 30); return; }
        switch ((eFriendsOpt)m.option)
        {
            case eFriendsOpt.ApplyFriend:
                if (a.Friends.Contains(o.UserId)) { Refuse(a, PACKID.S2C_SYN_FRIENDS, 30); return; }
                if (a.Applies.Contains(o.UserId)) { MakeFriends(a, o); break; }
                o.Applies.Add(a.UserId);
                SendReddot(o);
                break;
            case eFriendsOpt.AgreeApply:
                if (!a.Applies.Contains(o.UserId)) { Refuse(a, PACKID.S2C_SYN_FRIENDS, 30); return; }
                MakeFriends(a, o);
                break;
            case eFriendsOpt.RejectApply:
                a.Applies.Remove(o.UserId);
                SendReddot(a);
                break;
            case eFriendsOpt.DeleteFriend:
                if (!a.Friends.Remove(o.UserId)) { Refuse(a, PACKID.S2C_SYN_FRIENDS, 30); return; }
                o.Friends.Remove(a.UserId);
                SendFriends(a, 0);
                break;
            default: Refuse(a, PACKID.S2C_SYN_FRIENDS, 30); break;
        }
    }

    void MakeFriends(Account a, Account o)
    {
        if (a.Friends.Count >= FriendLimit || o.Friends.Count >= FriendLimit) { Refuse(a, PACKID.S2C_SYN_FRIENDS, 11); return; }
        a.Applies.Remove(o.UserId); o.Applies.Remove(a.UserId);
        a.Friends.Add(o.UserId); o.Friends.Add(a.UserId);
        SendReddot(a);
        Send(o, PACKID.S2C_SYN_FRIENDS, null, 15);   // NetAddFriendSucceedInfoAgree, to the one who asked
    }

    const int FriendLimit = 50;

    static int RankScore(Account o, int type) { return type == 0 ? o.LastSeasonScore : type == 1 ? o.Score : o.EndlessMax; }

    Account[] Ranked(int type)
    {
        return Accounts.Values.Where(o => RankScore(o, type) > 0).OrderByDescending(o => RankScore(o, type)).ThenBy(o => o.UserId).Take(100).ToArray();
    }

    /// <summary>The season's end: this season's scores become last season's and its first 100 may claim their award once.</summary>
    public void EndSeason()
    {
        Account[] ranked = Ranked(1);
        foreach (Account o in Accounts.Values)
        {
            o.LastSeasonScore = o.Score;
            o.LastSeasonRankAward = Array.IndexOf(ranked, o) >= 0 ? 1 : 0;
            if (o.Online) SendReddot(o);
        }
    }

    /// <summary>1-based place among the accounts with a score on that board (0 last season, 1 this season, 2 endless), 0 if none.</summary>
    public int RankOf(Account a, int type) { return Array.IndexOf(Ranked(type), a) + 1; }

    s2c_ranklistdata RankList(Account a, int type)
    {
        rankdata[] l = Ranked(type).Select(o => new rankdata
        {
            uid = o.UserId, head = o.Head, dan = o.Duan, mark = RankScore(o, type), usernamelength = Len(o.Nick), username = o.Nick, recv_award = o.LastSeasonRankAward
        }).ToArray();
        int left = (int)(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1) - DateTime.Today).TotalDays;
        return new s2c_ranklistdata
        {
            ranktype = type, myrank = RankOf(a, type), myreward = (ushort)a.LastSeasonRankAward, seasonLeftDay = (ushort)left,
            endlessMaxScore = a.EndlessMax, length = (uint)l.Length, datas = l
        };
    }
}
