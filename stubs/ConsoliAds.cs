// Stand-in for the ConsoliAds ad service: it logs what it is asked and shows no ads. Not the
// service's code.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public string rateUsURL = "";

    public void LogScreen(string screen)
    {
        Debug.Log("ConsoliAds: screen \"" + screen + "\"");
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }
}

public static class ConsoliGSSUtills
{
    public static void logScreen(string screen)
    {
        ConsoliAds.Instance.LogScreen(screen);
    }

    public static void showAd(int scene)
    {
        Debug.Log("ConsoliAds: ad for scene " + scene + " asked, none shown");
    }
}
