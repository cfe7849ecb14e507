/*
 * A timed upgrade: each purchase adds the current level's upgradeValue to remainingTime, and each
 * tick counts it down in seconds.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class UpgradeDurable : UpgradeBase
{
    public int remainingTime;

    public override void ElapseSeconds(int seconds)
    {
        if (!isUpgradeActived)
        {
            return;
        }

        remainingTime -= seconds;

        if (remainingTime > 0)
        {
            // Counts the purchases still partly left; for example, a value of 60 with 90 seconds
            // left gives ceil(1.5) = 2.
            activatedTimes = Mathf.CeilToInt((float)remainingTime / CurrentLevel.upgradeValue);
        }
        else
        {
            activatedTimes = 0;
            isUpgradeActived = false;
        }
    }

    protected override void OnPurchasedUpgrade()
    {
        remainingTime += CurrentLevel.upgradeValue;
        isUpgradeActived = true;
    }
}
