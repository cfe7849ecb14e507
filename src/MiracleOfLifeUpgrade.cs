/*
 * An upgrade whose tick and purchase hooks are empty, so only the base counters change.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class MiracleOfLifeUpgrade : UpgradeBase
{
    public override void ElapseSeconds(int seconds)
    {
        // does nothing
    }

    protected override void OnPurchasedUpgrade()
    {
        // does nothing
    }
}
