// Stand-ins for the phone SDKs: the ad and analytics SDK (RioAdsManager), the phone's vibrator (Vibrator)
// and the platform's quit (TJApp). Each call writes one line; TJApp.Quit ends the host's run through Application.Quit.
using UnityEngine;

public class RioAdsManager
{
    public static RioAdsManager Instance = new RioAdsManager();
    public void ShowBanner() { Debug.Log("[广告] ShowBanner"); }
    public void ShowInsert() { Debug.Log("[广告] ShowInsert"); }
    public void ActiveHuTui() { Debug.Log("[广告] ActiveHuTui"); }
    public void CloseHuTui() { Debug.Log("[广告] CloseHuTui"); }
    public void EnableCommentPanel() { Debug.Log("[广告] EnableCommentPanel"); }
    public static void Event(string name) { Debug.Log("[统计] " + name); }
}

public class Vibrator
{
    public void vibrate(long milliseconds) { Debug.Log("[振动] " + milliseconds + "ms"); }
}

public static class TJApp
{
    public static void Quit()
    {
        Debug.Log("[平台] Quit");
        Application.Quit();
    }
}
