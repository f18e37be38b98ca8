/*
 * Starts the login scene from a freshly reset game and checks the login window and its no-account
 * button. The test listens on a loopback port the system chooses and points the login address at
 * it. It then reads the login packet off the accepted socket. The address is restored in finally,
 * so later tests connect as before.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using ZalviTix;

public class ViewTests
{
    [Fact]
    public void LoginSceneOpensTheLoginWindowWhoseButtonLogsIn()
    {
        // Puts the static game state back to its start, so earlier test classes leave nothing
        // behind.
        Setup.FreshGame();
        UISingleton<UIViewUtil>.Instance.SwitchScene();
        Player.Start();
        // Waits at most 400 frames for the window, then one more frame.
        for (int i = 0; i < 400 && Player.Find("UILoginUI(Clone)") == null; i++)
            Engine.Frame();
        Engine.Frame();

        // opened by the scene through UIViewMgr, under the scene's centre, with the no-channel panel showing
        GameObject window = Player.Find("UIRoot/uiCamera/Container_Center/UILoginUI(Clone)");
        Assert.NotNull(window.GetComponent<UILogOnView>());
        Assert.Null(Player.Find("HealthAdvice"));
        Assert.Null(Player.Find("LoginBtn"));
        Assert.NotNull(Player.Find("noacc/Btn_Loginnoacc").GetComponent<UIButton>());

        // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string ip = CommonDefines._loginIp;
        int port = CommonDefines._loginPort;
        CommonDefines._loginIp = "127.0.0.1";
        CommonDefines._loginPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        try
        {
            // the button goes through the view to AccountCtrl, which logs in under the device's id
            Assert.True(Player.Command("click Btn_Loginnoacc", TextWriter.Null));
            using (Socket server = listener.AcceptSocket())
            {
                // Five seconds, so a packet that never comes fails the test instead of hanging it.
                server.ReceiveTimeout = 5000;
                byte[] head = new byte[22];
                Assert.Equal(22, server.Receive(head));
                BuffParser p = new BuffParser(head);
                // The header is read as 6 skipped bytes, a 16-bit body length, 2 more skipped
                // bytes and then the 32-bit packet id.
                p.PopBytes(6);
                byte[] body = new byte[p.PopUint16()];
                p.PopBytes(2);
                Assert.Equal((uint)PACKID.C2S_LOGIN, p.PopUint32());
                Assert.Equal(body.Length, server.Receive(body));
                // The login is sent under the device's unique identifier.
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, GenericParser.GenericsDecode<c2s_login>(body).account);
            }
        }
        finally
        {
            MyNetWork.Close();
            listener.Stop();
            CommonDefines._loginIp = ip;
            CommonDefines._loginPort = port;
        }
    }
}
