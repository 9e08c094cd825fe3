// Stand-in for the ConsoliAds ad SDK, an ad service that is not rebuilt here: it prints the
// interstitial it shows, and plays a rewarded video through once it was loaded.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public static event Action onRewardedVideoAdCompletedEvent;

    readonly HashSet<int> loadedRewarded = new HashSet<int>();

    public void ShowInterstitial(int placement)
    {
        Console.WriteLine("interstitial ad shown: placement " + placement);
    }

    public void LoadRewarded(int placement)
    {
        loadedRewarded.Add(placement);
    }

    /// <summary>Available once it was loaded and until it is shown.</summary>
    public bool IsRewardedVideoAvailable(int placement)
    {
        return loadedRewarded.Contains(placement);
    }

    public void ShowRewardedVideo(int placement)
    {
        if (!loadedRewarded.Remove(placement))
            return;
        Console.WriteLine("rewarded video played: placement " + placement);
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
