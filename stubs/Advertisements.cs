// Stand-in for Unity's ad service: no network; Show prints that an ad is shown.
namespace UnityEngine.Advertisements;

public static class Advertisement
{
    public static bool isSupported = true;
    static bool initialized;

    public static void Initialize(string gameId, bool testMode)
    {
        initialized = true;
        System.Console.WriteLine("Ads initialised");
    }

    public static bool IsReady() => isSupported && initialized;
    public static void Show() => System.Console.WriteLine("Ad shown");
}
