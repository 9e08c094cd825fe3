/*
 * Links rewarded video ads to the weapon shop. watchVideo shows rewarded slot 0 when it is ready,
 * and otherwise opens the not-available panel. A finished ad unlocks the weapon currently viewed
 * by the WeaponManager on the same GameObject.
 */
using UnityEngine;

public class NewWatchVideo : MonoBehaviour
{
    void Start () {
        ConsoliAds.Instance.LoadRewarded (0);
        // The event is static, so OnDestroy removes this handler again.
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }

	void Update () {

    }

	public void ifVideoWatched () {
		GetComponent<WeaponManager> ().BuyfailedPanel.SetActive (false);
		GetComponent<WeaponManager> ().unlockWeaponByWatchingAdd ();
	}

	public void ifVideoNotWatched () {
		GetComponent<WeaponManager> ().BuyfailedPanel.SetActive (false);
		GetComponent<WeaponManager> ().VideoNotAvailablePanel.SetActive (true);
	}

    public void watchVideo () {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable (0)) {
            ConsoliAds.Instance.ShowRewardedVideo (0);
        } else {
            ifVideoNotWatched ();
        }
    }

    void onRewardedVideoCompleted () {
        ifVideoWatched ();
    }

    void OnDestroy () {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }
}
