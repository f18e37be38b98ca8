/*
 * Handles the log-on window's two login buttons. The constructor subscribes both UIDispatcher
 * events and Dispose removes them. OpenView's callback keeps the UILogOnView, which the account
 * handler reads. Both handlers share one throttle, store the account in CommonDefines._Account,
 * reconnect and send the login message.
 */
using UnityEngine;


/// <summary>
/// 控制玩家账户信息。
/// </summary>
public class AccountCtrl : UISingleton<AccountCtrl>, ISystemCtrl
{
    private UILogOnView m_LogOnView;
    private string account;

    /// <summary>
    /// Time.time before which clicks on either button are ignored. An accepted click at 10.0 sets
    /// it to 11.0, so a click at 10.5 does nothing.
    /// </summary>
    private float _Logintime;
    string _server;
    string _username;
    string _password;
    bool _commit;

    public AccountCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILogOnView_btnLogOn", LogOnViewBtnLogOnClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UILogOnView_Btn_Loginnoacc", LogOnAccViewBtnLogOnClick);
    }

    void LogOnAccViewBtnLogOnClick(object[] p)
    {

        if (Time.time < _Logintime)
        {
            return;
        }

        _Logintime = Time.time + 1.0f;
        // Device login: the device identifier is the account, and the second login argument is
        // sent empty.
        account = SystemInfo.deviceUniqueIdentifier;

        CommonDefines._Account = account;
        // The open connection is closed first, so the login goes out over a new connection to the
        // login address.
        ZalviTix.MyNetWork.Close();
        ZalviTix.MyNetWork.ConnectServer(CommonDefines._loginIp, CommonDefines._loginPort);
        ZalviTix.NetRequest.Send_Login_Msg(account, string.Empty, CommonDefines._Server);
        UmengAnalytics.ProfileSignIn(account);
    }
    void LogOnViewBtnLogOnClick(object[] p)
    {

        if (Time.time < _Logintime)
        {
            return;
        }

        _Logintime = Time.time + 1.0f;
        // m_LogOnView is set only by the OpenView callback, so the window must be open. Number
        // "abc" and password "123" give the account "abc_123".
        string _Accountnumber = m_LogOnView.GetAccountnumber();
        string _Nickname = _Accountnumber + "_" + m_LogOnView.GetPassword();

        if (_Nickname == null || _Nickname.Length <= 0)
        {
            account = SystemInfo.deviceUniqueIdentifier;
        }
        else
        {
            account = _Nickname;
        }


        CommonDefines._Account = account;
        ZalviTix.MyNetWork.Close();
        ZalviTix.MyNetWork.ConnectServer(CommonDefines._loginIp, CommonDefines._loginPort);
        ZalviTix.NetRequest.Send_Login_Msg(account, string.Empty, CommonDefines._Server);
        // Analytics gets the bare account number, or the device identifier when that field is
        // empty.
        UmengAnalytics.ProfileSignIn(string.IsNullOrEmpty(_Accountnumber) ? SystemInfo.deviceUniqueIdentifier : _Accountnumber);
    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        m_LogOnView = obj.GetComponent<UILogOnView>();
    }

    public override void Dispose()
    {
        base.Dispose();

        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILogOnView_btnLogOn", LogOnViewBtnLogOnClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UILogOnView_Btn_Loginnoacc", LogOnAccViewBtnLogOnClick);
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    public void EnableCommitOk()
    {
        _commit = false;
    }
}
