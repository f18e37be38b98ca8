// Stand-in for the Umeng analytics SDK (Umeng.GA, Umeng.Analytics): each call writes one line to the console; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    public class Analytics
    {
        internal static void Log(string call, params object[] values)
        {
            Console.WriteLine("[Umeng] " + call + (values.Length > 0 ? " " + string.Join(" ", values) : ""));
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Log("Start", appKey, channelId); }
        public static void SetLogEnabled(bool value) { Log("SetLogEnabled", value); }
        public static void SetLogEncryptEnabled(bool value) { Log("SetLogEncryptEnabled", value); }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Log("Event", eventId, attributes == null ? "" : string.Join(" ", attributes.Select(kv => kv.Key + "=" + kv.Value)));
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Log("StartLevel", level); }
        public static void FinishLevel(string level) { Log("FinishLevel", level); }
        public static void SetUserLevel(int level) { Log("SetUserLevel", level); }
        public static void ProfileSignIn(string userId) { Log("ProfileSignIn", userId); }
        public static void ProfileSignOff() { Log("ProfileSignOff"); }
        public static void Buy(string item, int amount, double price) { Log("Buy", item, amount, price); }
        public static void Use(string item, int amount, double price) { Log("Use", item, amount, price); }
    }
}
