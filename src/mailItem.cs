/*
 * List entry for one mail. Init shows the title, a relative age built from the time field, and
 * read or unread sprites and text based on state. Clicking sends a read operation only when the
 * state is 0, then hands the mail to MailPromptboxCtrl with mode 1 and opens the prompt window.
 * State 2 leaves the sprites and text as they were.
 */
using UnityEngine;
using ZalviTix;
public class mailItem : MonoBehaviour
{

    [SerializeField]
    private UILabel titlename;

    [SerializeField]
    private UILabel timelb;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UISprite bg_sprite;

    [SerializeField]
    private UILabel read;

    public GameObject MailItemClickObj;

    private maildata m_maildata;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(MailItemClickObj).onClick = MailItemClick;
    }

    void MailItemClick(GameObject go)
    {
        // Only unread mail, state 0, sends operation 0. The local m_maildata state is not changed,
        // so the row's look updates only when Init runs again.
        if (m_maildata.state == 0)
        {
            NetRequest.Send_MailOperation(0, m_maildata.id);
        }
        UISingleton<MailPromptboxCtrl>.Instance.SetData(1, m_maildata);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMailPromptboxView);
    }

    public void Init(maildata _maildata)
    {
        m_maildata = _maildata;
        titlename.text = _maildata.title;
        timelb.text = GetTime(_maildata.time);
        if (_maildata.state == 0)
        {
            icon.spriteName = "youjian_weidu";
            bg_sprite.spriteName = "youjian_weidu01";
            read.text = "未读";
        }
        else if (_maildata.state == 1)
        {
            icon.spriteName = "youjian_yidu";
            bg_sprite.spriteName = "youjian_yidu01";
            read.text = "已读";
        }
        else if (_maildata.state == 2)
        {

        }
    }

    /// <summary>
    /// Treats the value as elapsed seconds and uses integer division, with a month as 30 days and a
    /// year as 360. For example, 7200 gives "2小时前" and 90000 gives "1天前". Values of 31104000 or
    /// more show one year, and negative values take the seconds branch.
    /// </summary>
    string GetTime(int second)
    {
        string s = string.Empty;
        if (second < 60)
        {
            s = second + "秒前";
        }
        else if (second >= 60 && second < 3600)
        {
            s = (second / 60 )+ "分钟前";
        }
        else if (second >= 3600 && second < 86400)
        {
            s = (second / 60/60) + "小时前";
        }
        else if (second >= 86400 && second < 2592000)
        {
            s = (second / 60 / 60/24) + "天前";
        }
        else if (second >= 2592000 && second < 31104000)
        {
            s = (second / 60 / 60/24/30) + "月前";
        }
        else
        {
            s = "一年前";
        }
        return s;
    }
}
