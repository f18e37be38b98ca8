/*
 * Exercises mail, friends and rankings, with several accounts logging in one after another on the
 * same client. LogIn closes the connection, reconnects and sends a login, then waits until the
 * client's player id, mail count and diamonds match the server record. Passing that wait means the
 * data that follows the login has arrived, not just the login flag. Server records are read only
 * under server.Sync, through Locked, and the tests set up server state directly (scores, season
 * end) before driving the windows. The Click here asserts that the path exists, so a missing
 * button fails as an assertion.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalviTix;

// Mail, friends and rankings against the in-process server stand-in, two accounts logged in in turn
[Collection("MyNetWork")]
public class SocialTests : GameTest
{
    public SocialTests(GameServerFixture fixture) : base(fixture) { }

    /// <summary>
    /// Runs the read under the server's lock and returns its result.
    /// </summary>
    T Locked<T>(Func<T> read) { lock (server.Sync) return read(); }
    /// <summary>
    /// Null until the server has a record under that name, which is why the login wait checks for
    /// it.
    /// </summary>
    Account Record(string name) => Locked(() => server.Accounts.TryGetValue(name, out Account a) ? a : null);

    // what AccountCtrl does on the login button
    Account LogIn(string name)
    {
        MyNetWork.Close();
        MyNetWork.ConnectServer(CommonDefines._loginIp, CommonDefines._loginPort);
        NetRequest.Send_Login_Msg(name, string.Empty, CommonDefines._Server);
        Frames(() => Record(name) != null && Me.bLogin && Me.playerID == Record(name).UserId && MailLogic.Instance.GetMailLst().Count == Record(name).Mails.Count && Me.diamond == Record(name).Diamond);
        return Record(name);
    }

    /// <summary>
    /// Hides GameTest.Click with a version that fails clearly when the path is not found.
    /// </summary>
    static new void Click(string path) { Assert.NotNull(Player.Find(path)); Player.Click(Player.Find(path)); }

    [Fact]
    public void FriendRequestIsAcceptedByTheOtherAccountInItsAuditList()
    {
        // b logs in first so its record exists; a stays logged in and sends the request.
        Account b = LogIn("pal-b"), a = LogIn("pal-a");
        NetRequest.Send_friend_option(eFriendsOpt.ApplyFriend, b.UserId);
        Frames(() => Locked(() => b.Applies.Contains(a.UserId)));

        LogIn("pal-b");
        // The UI type is set before the list request, and the wait requires FriendsCtrl to be
        // showing the audit list.
        GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.FriendsView;
        NetRequest.Send_get_friendlist(eFriendsTag.ApplyList);
        Frames(() => Player.Find("FriendAndAudits0/agreebtn") != null && UISingleton<FriendsCtrl>.Instance._FriendType == FriendType.audit);
        Engine.Frame();
        Assert.Equal("pal-a", Player.Find("FriendAndAudits0/playername_audit").GetComponent<UILabel>().text);
        Click("FriendAndAudits0/agreebtn");
        Frames(() => Locked(() => b.Friends.Contains(a.UserId)));
        // The acceptance makes each account the other's friend and empties b's requests.
        Assert.True(Locked(() => a.Friends.Contains(b.UserId) && b.Applies.Count == 0));

        Click("UIFriendsView(Clone)/friendbtn");
        Frames(() => UISingleton<FriendsCtrl>.Instance._FriendType == FriendType.friends && UISingleton<FriendsCtrl>.Instance.FridensDic.ContainsKey(a.UserId));
        Assert.Equal("pal-a", Player.Find("FriendAndAudits0/playername_friends").GetComponent<UILabel>().text);
        Click("UIFriendsView(Clone)/btnBack");
    }

    [Fact]
    public void LastSeasonAwardIsReceivedOnceFromTheRankingWindow()
    {
        Account low = LogIn("season-low"), top = LogIn("season-top");
        // Scores and the season end are set in one locked block; top's higher score gives it rank
        // 1.
        lock (server.Sync) { low.Score = 50; top.Score = 90; server.EndSeason(); }
        int gold = Locked(() => top.Gold);
        NetRequest.Send_Rank_last_leaderboard();
        Frames(() => Player.Find("receiveawardbtn") != null);
        Engine.Frame();     // the window's Start hooks its buttons
        Assert.Equal("1", Player.Find("lblMyRank").GetComponent<UILabel>().text);
        Click("receiveawardbtn");
        // The wait ends when the server's award state for top is 2, the client's gold has changed
        // and the award button is gone.
        Frames(() => Locked(() => top.LastSeasonRankAward) == 2 && Me.gold != gold && Player.Find("receiveawardbtn") == null);
        // Rank 1 pays 1000 gold.
        Assert.Equal(gold + 1000, Me.gold);
        Assert.Equal(Me.gold, Locked(() => top.Gold));
        Assert.Null(Player.Find("receiveawardbtn"));
        Click("UIBattleRewardView(Clone)/Btn_confirm");

        // a second claim is refused and pays nothing
        NetRequest.Send_Rank_last_receiveaward();
        NetRequest.Send_Command("gold 1");
        // The command's 1 gold gives a change to wait for; reaching gold + 1001 shows the repeated
        // claim paid nothing.
        Frames(() => Me.gold == gold + 1001);
        Assert.Equal(gold + 1001, Locked(() => top.Gold));
        // low never claimed, so its state stays 1.
        Assert.Equal(1, Locked(() => low.LastSeasonRankAward));
        Click("UIRanklistView(Clone)/btnBack");
    }

    [Fact]
    public void TheRankingWindowsEndlessTabListsTheEndlessBoard()
    {
        Account low = LogIn("endless-low"), top = LogIn("endless-top");
        lock (server.Sync) { low.EndlessMax = 30; top.EndlessMax = 70; }
        NetRequest.Send_Rank_curr_leaderboard();
        Frames(() => UISingleton<RanklistCtrl>.Instance.targetseasonrank == 1);
        Engine.Frame();     // the window's Start hooks its buttons
        Click("endlesshistorybtn");
        // targetseasonrank is 1 after the current leaderboard and 3 once the endless tab is shown.
        Frames(() => UISingleton<RanklistCtrl>.Instance.targetseasonrank == 3);
        Transform rows = Player.Find("AdvenceList").transform;
        // The rows are read from child 1 on, highest first: 70, then 30.
        Assert.Equal("endless-top", rows.GetChild(1).Find("lblplayername").GetComponent<UILabel>().text);
        Assert.Equal("70", rows.GetChild(1).Find("lblcup").GetComponent<UILabel>().text);
        Assert.Equal("30", rows.GetChild(2).Find("lblcup").GetComponent<UILabel>().text);
        Click("UIRanklistView(Clone)/btnBack");
    }

    [Fact]
    public void MailAttachmentIsClaimedOnceAndOnlyAReadNoticeIsDeleted()
    {
        Account acc = LogIn("mail-reader");
        // Single requires the account to start with exactly one mail without a reward and exactly
        // one with a reward.
        maildata notice = MailLogic.Instance.GetMailLst().Single(m => m.rewardid == 0), gift = MailLogic.Instance.GetMailLst().Single(m => m.rewardid != 0);
        int diamond = Me.diamond;
        // the operations are the mail window's buttons: its answers update that window (with none open a deleted mail
        // throws in the network callback and jams every later answer, e.g. the next test's login)
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMailView);
        NetRequest.Send_MailOperation(2, gift.id);      // carries an attachment: not deleted
        NetRequest.Send_MailOperation(1, gift.id);
        NetRequest.Send_MailOperation(1, gift.id);      // gone: nothing more to claim
        NetRequest.Send_MailOperation(0, notice.id);
        NetRequest.Send_MailOperation(2, notice.id);
        // The wait needs the list empty and the diamonds changed, so every answer has been
        // handled.
        Frames(() => MailLogic.Instance.GetMailLst().Count == 0 && Me.diamond != diamond);
        Assert.Empty(MailLogic.Instance.GetMailLst());
        // Diamonds rise by the gift's count once, even though the claim was sent twice.
        Assert.Equal(diamond + gift.count, Me.diamond);
        Assert.Equal(Me.diamond, Locked(() => acc.Diamond));
        Assert.Empty(Locked(() => acc.Mails.ToArray()));
    }
}
