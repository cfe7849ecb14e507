/*
 * A lasting upgrade: each purchase replaces upgradeValue with the bought level's value and marks
 * it active; ticks do nothing.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class UpgradePermanent : UpgradeBase
{
    public int upgradeValue;

    public override void ElapseSeconds(int seconds)
    {
        // does nothing
    }

    protected override  void OnPurchasedUpgrade()
    {
        upgradeValue = CurrentLevel.upgradeValue;
        isUpgradeActived = true;
    }
}
