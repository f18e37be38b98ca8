using UnityEngine;
using System.Collections;

public class UISceneEmptyCtrl : UISceneViewBase
{
    private GameObject _HealthAdvice;
    [SerializeField]
    private GameObject ReLoginContainer;
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Exactly one background, chosen at random, is shown; Random.Range with integers never
        // returns maxidx.
        int maxidx = BgTextures.Length;
        int idx = Random.Range(0, maxidx);
        for (int i = 0; i < maxidx; ++i)
        {
            GameObject tempgo = BgTextures[i].gameObject;
            if (idx == i)
            {
                tempgo.SetActive(true);
            }
            else
            {
                tempgo.SetActive(false);
            }
        }
        _HealthAdvice = Container_Center.transform.Find("HealthAdvice").gameObject;
        StartCoroutine(OpenLogOnWindow());
    }

    private IEnumerator OpenLogOnWindow()
    {
        // The health advice stays on screen for 4 seconds, and relogin clicks are only wired up
        // after it is hidden.
        yield return new WaitForSeconds(4f);
        _HealthAdvice.SetActive(false);

        UIEventListener.Get(ReLoginContainer).onClick = OnReLogin;
    }

    /// <summary>
    /// The old connection is closed before reconnecting, and the login is sent again with the
    /// stored account and server; a player still in the guide enters it again.
    /// </summary>
    private void OnReLogin(GameObject go)
    {
        UIGuidanceMgr.Instance.balreadyLogin = false;
        ZalviTix.MyNetWork.Close();
        ZalviTix.MyNetWork.ConnectServer(CommonDefines._loginIp, CommonDefines._loginPort);
        ZalviTix.NetRequest.Send_Login_Msg(CommonDefines._Account, string.Empty, CommonDefines._Server);
    }
}
