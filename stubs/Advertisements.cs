// Stand-in for Unity's ad service: no network; Show prints that an ad is shown.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>The platform's support; ADS_SUPPORTED=0 runs as a platform without ads.</summary>
        public static bool isSupported = Environment.GetEnvironmentVariable("ADS_SUPPORTED") != "0";
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Console.WriteLine("Advertisement initialised");
        }

        public static bool IsReady() => isSupported && initialized;

        public static void Show() => Console.WriteLine("Advertisement shown");
    }
}
