/*
 * Fills one row of the match result list from a stPlayerResult, using a personal layout for type 0
 * or a team layout for types 1 and 2. Init resets the honor badges and sets the head icon, name,
 * rank, level, kills and score. It then chooses whether to show an add-friend button, a grey
 * friend label or nothing, and finally turns on badges from the honor bit mask. Clicking either
 * add-friend button sends a friend application for the stored player and swaps the button for the
 * grey label.
 */
using UnityEngine;
using ZalviTix;

public class GameOverItem : MonoBehaviour
{

    [SerializeField]
    private GameObject personal;
    [SerializeField]
    private GameObject team;
    [SerializeField]
    public GameObject personaladdfriendbtn;
    /// <summary>
    /// Optional: every use checks it for null, and lb_btn text is only set when it exists.
    /// </summary>
    [SerializeField]
    private GameObject graybtn;

    [SerializeField]
    private UILabel personalplayername_friends;
    [SerializeField]
    private UILabel personallb_rank;
    [SerializeField]
    private UISprite personalsp_rank;
    [SerializeField]
    private UILabel personallb_lv;
    [SerializeField]
    private UILabel personallb_car;
    [SerializeField]
    private UILabel personallb_score;
    [SerializeField]
    private UISprite head;

    [SerializeField]
    private GameObject teamfriendbtn;
    [SerializeField]
    private UILabel teamplayername_friends;
    [SerializeField]
    private UILabel teamlb_lv;
    [SerializeField]
    private UILabel teamlb_car;
    [SerializeField]
    private UILabel teamlb_score;
    [SerializeField]
    private GameObject teambg_friends_me;
    [SerializeField]
    private GameObject teambg_friends;

    [SerializeField]
    private UISprite honor_ConKill;
    [SerializeField]
    private UISprite honor_LifKill;
    [SerializeField]
    private UISprite honor_MostBeHurt;
    [SerializeField]
    private UISprite honor_MostKiller;
    [SerializeField]
    private UISprite honor_MVP;
    [SerializeField]
    private UILabel lb_btn;

    /// <summary>
    /// Starts hidden, so the grey label only appears once Init or a click turns it on.
    /// </summary>
    private void Awake()
    {
        if (graybtn != null)
        {
            graybtn.SetActive(false);
        }
    }


    /// <summary>
    /// Kept for AddFriendClick; it is null until Init runs, so earlier clicks do nothing.
    /// </summary>
    private stPlayerResult playerResult;
	public void Init(stPlayerResult _playerResult, int type = 0)
    {
        // All badges start hidden, so a reused row shows only the bits of the current result.
        honor_ConKill.gameObject.SetActive(false);
        honor_LifKill.gameObject.SetActive(false);
        honor_MostBeHurt.gameObject.SetActive(false);
        honor_MostKiller.gameObject.SetActive(false);
        honor_MVP.gameObject.SetActive(false);
        playerResult = _playerResult;
         // With no head icon row, the head sprite keeps whatever it showed before.
         HeadIconData headdata = SingletonTable<HeadIconManager>.Instance.GetItem(_playerResult.headid);
         if (headdata != null)
         {
             head.spriteName = headdata.resource_name_middle;
         }
        // Any type other than 0, 1 or 2 leaves both layouts as they were, but the head and badges
        // are still updated.
        if (type == 0)
        {
            personal.gameObject.SetActive(true);
            team.gameObject.SetActive(false);
            // The name comes from the live car for this userid, so that car must still exist in
            // GameLogicInstance when the result is shown.
            personalplayername_friends.text = CoreGame.Instance.GameLogicInstance.GetCar(playerResult.userid).CarData.username;
            // Ranks 1 to 3 use a medal digit sprite and hide the number label; any other rank,
            // including 0, shows the number as text.
            if (playerResult.rank == 1)
            {
                personallb_rank.gameObject.SetActive(false);
                personalsp_rank.gameObject.SetActive(true);
                personalsp_rank.spriteName = "paihangbang_shuzi01";
            }
            else if (playerResult.rank == 2)
            {
                personallb_rank.gameObject.SetActive(false);
                personalsp_rank.gameObject.SetActive(true);
                personalsp_rank.spriteName = "paihangbang_shuzi02";
            }
            else if (playerResult.rank == 3)
            {
                personallb_rank.gameObject.SetActive(false);
                personalsp_rank.gameObject.SetActive(true);
                personalsp_rank.spriteName = "paihangbang_shuzi03";
            }
            else
            {
                personalsp_rank.gameObject.SetActive(false);
                personallb_rank.gameObject.SetActive(true);
                personallb_rank.text = playerResult.rank.ToString(); ;
            }

            personallb_lv.text = playerResult.level.ToString(); ;
            // The car column shows the kill count.
            personallb_car.text = playerResult.kill.ToString(); ;
            personallb_score.text = playerResult.score.ToString(); ;

            // A stranger gets the add-friend button shown and the grey label hidden, so a reused
            // row does not keep a previous player's state.
            if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(playerResult.userid))
            {
                // For the local player's row only the add button is hidden, and the grey label
                // stays as it was.
                personaladdfriendbtn.gameObject.SetActive(false);
            }
            else if (UISingleton<FriendsCtrl>.Instance.BFriend(playerResult.userid))
            {
                // A friend in the personal layout also hides the team button.
                teamfriendbtn.SetActive(false);
                personaladdfriendbtn.SetActive(false);
                if (graybtn != null)
                {
                    graybtn.SetActive(true);
                    lb_btn.text = "好友";
                }
            }
            else
            {
                personaladdfriendbtn.SetActive(true);
                if (graybtn != null)
                {
                    graybtn.SetActive(false);
                }
            }

        }
        else if (type == 1 || type == 2)
        {
            personal.gameObject.SetActive(false);
            team.gameObject.SetActive(true);
            // The team layout uses the same username lookup as the personal layout and has no rank
            // column.
            teamplayername_friends.text = CoreGame.Instance.GameLogicInstance.GetCar(playerResult.userid).CarData.username;
            teamlb_lv.text = playerResult.level.ToString();
            teamlb_car.text = playerResult.kill.ToString();
            teamlb_score.text = playerResult.score.ToString();
            // In the team layout, the player's own row gets its own background and no add button,
            // while other rows get the normal background.
            if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(playerResult.userid))
            {
                teamfriendbtn.gameObject.SetActive(false);
                teambg_friends_me.SetActive(true);
                teambg_friends.SetActive(false);
            }
            else
            {
                teambg_friends_me.SetActive(false);
                teambg_friends.SetActive(true);
                if (UISingleton<FriendsCtrl>.Instance.BFriend(playerResult.userid))
                {
                    teamfriendbtn.SetActive(false);
                    personaladdfriendbtn.SetActive(false);
                    if (graybtn != null)
                    {
                        graybtn.SetActive(true);
                        lb_btn.text = "好友";
                    }
                }
                else
                {
                    teamfriendbtn.SetActive(true);
                    if (graybtn != null)
                    {
                        graybtn.SetActive(false);
                    }
                }
                   
            }
        }
        

        // honor is a bit mask checked from low to high. Bits 1, 2 and 4 share one badge, and bits
        // 8 and 16 share another, so the highest set bit in each group decides the sprite; for
        // example, honor 6 ends with the bit-4 sprite. Bits 32, 64 and 128 each have their own
        // badge.
        if((_playerResult.honor & 1) != 0)
        {
            // activeSelf is checked first, so SetActive is only called when the badge is hidden.
            if(!honor_ConKill.gameObject.activeSelf)
            {
                honor_ConKill.gameObject.SetActive(true);
            }
            honor_ConKill.spriteName = "zhandouchenghao_shanliansha_xiao";
        }
        if ((_playerResult.honor & 2) != 0)
        {
            if (!honor_ConKill.gameObject.activeSelf)
            {
                honor_ConKill.gameObject.SetActive(true);
            }
            honor_ConKill.spriteName = "zhandouchenghao_siliansha_xiao";
        }
        if ((_playerResult.honor & 4) != 0)
        {
            if (!honor_ConKill.gameObject.activeSelf)
            {
                honor_ConKill.gameObject.SetActive(true);
            }
            honor_ConKill.spriteName = "zhandouchenghao_wuliansha_xiao";
        }
        if ((_playerResult.honor & 8) != 0)
        {
            if (!honor_LifKill.gameObject.activeSelf)
            {
                honor_LifKill.gameObject.SetActive(true);
            }
            honor_LifKill.spriteName = "zhandouchenghao_cheshenjianglin_xiao";
        }
        if ((_playerResult.honor & 16) != 0)
        {
            if (!honor_LifKill.gameObject.activeSelf)
            {
                honor_LifKill.gameObject.SetActive(true);
            }
            honor_LifKill.spriteName = "zhandouchenghao_tianxiawushuang_xiao";
        }
        if ((_playerResult.honor & 32) != 0)
        {
            if (!honor_MostBeHurt.gameObject.activeSelf)
            {
                honor_MostBeHurt.gameObject.SetActive(true);
            }
            honor_MostBeHurt.spriteName = "zhandouchenghao_zuinengkang_xiao";
        }
        if ((_playerResult.honor & 64) != 0)
        {
            if (!honor_MostKiller.gameObject.activeSelf)
            {
                honor_MostKiller.gameObject.SetActive(true);
            }
            honor_MostKiller.spriteName = "zhandouchenghao_zuigeili_xiao";
        }
        if ((_playerResult.honor & 128) != 0)
        {
            if (!honor_MVP.gameObject.activeSelf)
            {
                honor_MVP.gameObject.SetActive(true);
            }
            honor_MVP.spriteName = "zhandouchenghao_zuichuse_xiao";
        }
    }
    /// <summary>
    /// Both add-friend buttons share one handler, which works from the stored playerResult.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(personaladdfriendbtn).onClick = AddFriendClick;
        UIEventListener.Get(teamfriendbtn).onClick = AddFriendClick;
    }
    private void AddFriendClick(GameObject go)
    {
        if (playerResult != null)
        {
            SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
            // When bUser is true for this id, message 29 is shown and no request is sent.
            if (CoreGame.Instance.ClientPlayerInstance.bUser(playerResult.userid))
            {
                UISingleton<MessageCtrl>.Instance.Show(29, UIMessageType.none);
                return;
            }
            ZalviTix.NetRequest.Send_friend_option(eFriendsOpt.ApplyFriend, playerResult.userid);
            // Both buttons are hidden and the grey label is shown at once, without waiting for a
            // reply; lb_btn keeps its current text.
            teamfriendbtn.SetActive(false);
            personaladdfriendbtn.SetActive(false);
            if (graybtn != null)
            {
                graybtn.SetActive(true);
            }
        }
    }


}
