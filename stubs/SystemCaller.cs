// Stand-in for the platform ad bridge (not the real one): there are no ads, so AD() and HideChaPingNotify() answer 0 and the Display calls show nothing.
using UnityEngine;

public class SystemCaller
{
    public int AD() => 0;
    public int HideChaPingNotify() => 0;
    public void DisplayADNotify(string id) => Debug.Log("SystemCaller.DisplayADNotify(" + id + "): no ad");
    public void DisplayBannerNotify(string id) => Debug.Log("SystemCaller.DisplayBannerNotify(" + id + "): no ad");
    public void DisplayChaPingNotify(string id) => Debug.Log("SystemCaller.DisplayChaPingNotify(" + id + "): no ad");
}
