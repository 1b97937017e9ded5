// Stand-in for the game's Android activity, which speaks for the store's SDK (ads, rewarded video,
// privacy page, age text, quit) and is not rebuilt: it answers each call the scripts make by a
// message to the GameObject named in GetName, as UnitySendMessage does. Also the stand-in for
// AndroidJavaClass and AndroidJavaObject, through which the scripts reach it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidActivity
    {
        /// <summary>Settings: the store this build is on, its privacy address and its age text.</summary>
        public static string store, privacyURL, ageText;

        /// <summary>The calls that reached the activity, as "method(argument)".</summary>
        public static readonly List<string> calls = new List<string>();

        static string receiver;

        static void Send(string method, string message) => GameObject.Find(receiver)?.SendMessage(method, message);

        internal static void Call(string method, object[] args)
        {
            string arg = args.Length > 0 ? (string)args[0] : "";
            calls.Add(method + "(" + arg + ")");
            Console.WriteLine("[activity] " + method + "(" + arg + ")");
            switch (method)
            {
                case "GetName":
                    receiver = arg;
                    break;
                case "ChangePlatform":
                    Send("PlatformChangeCallBack", store);
                    break;
                case "ChangePA":
                    Send("PAChangeCallBack", privacyURL);
                    break;
                case "ShowReward":
                    // The player watches the ad to its end at once here.
                    Send("RewardCallBack", arg);
                    break;
                case "BtnClick" when arg == "ChangeAgeText":
                    Send("AgeTextCallBack", ageText);
                    break;
            }
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        public void Call(string methodName, params object[] args) => AndroidActivity.Call(methodName, args);

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
