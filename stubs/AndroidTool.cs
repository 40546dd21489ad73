// Stand-in for the phone's ad bridge: the ad service is not rebuilt; Ad2Func logs that an
// interstitial ad would show.
using UnityEngine;

public class AndroidTool
{
    public static readonly AndroidTool single = new AndroidTool();

    public void Ad2Func()
    {
        Debug.Log("ad: an interstitial ad would show");
    }
}
