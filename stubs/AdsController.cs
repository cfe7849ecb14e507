// Stand-in for the ad service: no ad is shown; each rewarded ad counts as watched to the end and
// pays its reward through the game.
using UnityEngine;

public class AdsController
{
    static AdsController instance;
    public static AdsController Instance => instance ??= new AdsController();

    public void AccelerateBatchAd()
    {
        Debug.Log("ads: rewarded ad watched (accelerate batch)");
        BatchController.instance.AccelerateWithAd();
    }

    public void DuplicateRewardAD()
    {
        Debug.Log("ads: rewarded ad watched (duplicate reward)");
        DiscoveryController.instance.DuplicateReward();
    }
}
