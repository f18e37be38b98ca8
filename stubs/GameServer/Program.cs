// Stand-in for the game's server: a console program on 127.0.0.1 speaking the game's own protocol.
using System;
using System.Threading;

class Program
{
    /// <summary>--login-port N --game-port N --udp-port N (defaults 18000/18001/18002), --code CODE=REWARD (an exchange
    /// code and its reward "type,itemid,num;..."; repeatable); runs until killed. The accounts are kept in accounts.json in the
    /// working folder.</summary>
    static void Main(string[] args)
    {
        int[] ports = { 18000, 18001, 18002 };
        string[] names = { "--login-port", "--game-port", "--udp-port" };
        for (int i = 0; i + 1 < args.Length; i++)
        {
            int k = Array.IndexOf(names, args[i]);
            if (k >= 0) ports[k] = int.Parse(args[++i]);
            else if (args[i] == "--code") { string[] kv = args[++i].Split('=', 2); GameServer.ExchangeCodes[kv[0]] = kv[1]; }
        }
        GameServer server = new GameServer(ports[0], ports[1], ports[2]) { AccountsFile = "accounts.json" };
        server.Start();
        Console.WriteLine("GameServer (stand-in) listening on 127.0.0.1: login " + server.LoginPort + ", game " + server.GamePort + ", udp " + server.UdpPort);
        Thread.Sleep(Timeout.Infinite);
    }
}
