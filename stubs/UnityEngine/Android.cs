// Stand-in for the Unity engine's Android bridge (see README.md): the game's activity, which
// serves ads, billing, analytics, the store and the device, answers here and prints each call.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Billing answers unpaid: only a test's own call sets this.</summary>
        public static bool sAdsRemoved;

        public void Call(string method, params object[] args)
        {
            Call<object>(method, args);
        }

        public T Call<T>(string method, params object[] args)
        {
            object answer = null;
            switch (method)
            {
                case "showRemoveAds": answer = !sAdsRemoved; break;
                case "GetDeviceInfo": answer = RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture; break;
                case "HasMultiTouch": answer = 0; break;
                case "getVersionCode": answer = Assembly.GetEntryAssembly().GetName().Version.Major; break;
                case "removeAds": Console.WriteLine("billing: purchase request for removing the ads; unpaid"); break;
            }
            Console.WriteLine("activity: " + method + "(" + string.Join(", ", args) + ") -> " + answer);
            return answer == null ? default(T) : (T)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string field)
        {
            return field == "currentActivity" ? (T)(object)new AndroidJavaObject() : default(T);
        }
    }
}
